using UnityEngine;
using Vuforia;
using System.Xml;
using System;
using System.Collections.Generic;


public class VuforiaManager : MonoBehaviour {
    DataSet m_Dataset = null;
    ObjectTracker tracker;
    //保存数据集是否加载过
    bool isLoaded = false;
    //xml文件路径
    string xmlPath;
    public string xmlName;
    //标靶种类
    private int targetCount = 0;

    private List<VMDataInfo> modelName;

    public Dictionary<string, GameObject> dicTB;

    // The instance NativeBridge calls, set in Awake.
    public static VuforiaManager Instance;
    // Name and callback of the dataset that LoadDataset asked for, and the loaded datasets by name.
    string loadingName;
    Action<int> loadCallback;
    Dictionary<string, DataSet> datasets = new Dictionary<string, DataSet>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start() {
        VuforiaBehaviour.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        VuforiaBehaviour.Instance.RegisterOnPauseCallback(OnVuforiaPaused);
    }

    /// <summary>
    /// Runs every frame, so a held touch or pressed button keeps reapplying autofocus, and dataset
    /// setup is retried until the tracker exists.
    /// </summary>
    private void Update()
    {
        //轻点为自动对焦
        if (Input.touchCount == 1)
        {
            OnVuforiaStarted();
        }
        if (Input.GetMouseButtonDown(0))
        {
            OnVuforiaStarted();
        }

        // Stays idle until DatasetLoad has found at least one target.
        if (targetCount > 0)
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled() && !isLoaded)
            {
                if (m_Dataset == null)
                {
                    tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                    if (tracker == null)
                    {
                        // The tracker may not exist yet; the setup is tried again next frame.
                        return;
                    }
                    m_Dataset = tracker.CreateDataSet();
                }
                //加载数据集
                isLoaded = m_Dataset.Load(xmlPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
                if (!isLoaded)
                {
                    // A dataset that does not load is neither activated nor tried again.
                    targetCount = 0;
                    return;
                }
                tracker.ActivateDataSet(m_Dataset);

                //为标靶添加组件
                dicTB = new Dictionary<string, GameObject>();
                foreach (DataSetTrackableBehaviour tb in UnityEngine.Object.FindObjectsOfType(typeof(DataSetTrackableBehaviour)))
                {

                    // A behaviour whose name has a config entry is renamed and given a component,
                    // whatever order the objects come in; the others are still added to dicTB.
                    VMDataInfo info = modelName.Find(m => m.name == tb.TrackableName);
                    if (info != null)
                    {
                        tb.name = info.name;
                        //为包含标靶的游戏对象添加对应的组件
                        AddComponentByType(tb.gameObject, info.type);
                    }
                    // Of two behaviours that share a name, the later one is kept.
                    dicTB[tb.name] = tb.gameObject;
                }

                // Tells LoadDataset's caller once the dataset is in.
                OnDatasetLoaded();
            }

        }

    }
    void OnVuforiaStarted()
    {
        Debug.Log("自动对焦");
        //相机开启自动对焦
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    void OnVuforiaPaused(bool obj)
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }
    /// <summary>
    /// xml配置映射
    /// </summary>
    public void DatasetLoad(string path)
    {
        if (path == null)
            return;
        xmlPath = path;

        int mark = 0;
        //载入xml配置文件，作为加载数据集的接口
        XmlDocument doc = new XmlDocument();
        // A null resolver stops external DTDs and entities from being fetched while parsing.
        doc.XmlResolver = null;
        doc.Load(path);
        // A file without a QCARConfig root makes this throw.
        XmlNodeList qcar = doc.SelectSingleNode("QCARConfig").ChildNodes;

        modelName = new List<VMDataInfo>();
        //访问数据集
        foreach (XmlElement element in qcar)
        {
            //访问标靶
            foreach (XmlElement tb in element.ChildNodes)
            {
                VMDataInfo data = new VMDataInfo();
                data.name = tb.GetAttribute("name");
                // The tag name, for example CylinderTarget or ImageTarget, picks the component in
                // AddComponentByType.
                data.type = tb.Name;
                modelName.Add(data);
                mark = mark + 1;
            }
        }
        // Equals modelName.Count; zero keeps Update from loading anything.
        targetCount = mark;
    }
    /// <summary>
    /// Loads the dataset XML at path under name; Update loads it and then calls callback(0); a missing
    /// file calls callback(-1).
    /// </summary>
    public void LoadDataset(string path, string name, Action<int> callback)
    {
        // A dataset file that is not there leaves the manager as it was and calls back -1.
        if (!System.IO.File.Exists(path))
        {
            if (callback != null)
            {
                callback(-1);
            }
            return;
        }
        loadingName = name;
        loadCallback = callback;
        // Each load gets a new dataset object.
        m_Dataset = null;
        isLoaded = false;
        DatasetLoad(path);
    }

    void OnDatasetLoaded()
    {
        if (loadingName != null)
        {
            datasets[loadingName] = m_Dataset;
        }
        loadingName = null;
        Action<int> callback = loadCallback;
        loadCallback = null;
        if (callback != null)
        {
            callback(0);
        }
    }

    /// <summary>
    /// Deactivates and destroys the named dataset with its target objects, then calls callback(0);
    /// callback(-1) when no dataset has that name.
    /// </summary>
    public void DestroyDatasetByName(string name, Action<int> callback)
    {
        DataSet dataset;
        if (name == null || !datasets.TryGetValue(name, out dataset))
        {
            if (callback != null)
            {
                callback(-1);
            }
            return;
        }

        datasets.Remove(name);
        tracker.DeactivateDataSet(dataset);
        tracker.DestroyDataSet(dataset, true);
        if (dataset == m_Dataset)
        {
            // Keeps Update from loading it again.
            m_Dataset = null;
            isLoaded = false;
            targetCount = 0;
        }
        if (callback != null)
        {
            callback(0);
        }
    }

    /// <summary>
    /// 根据模型类型添加组件
    /// </summary>
    void AddComponentByType(GameObject go, string type)
    {
        switch (type)
        {
            case "CylinderTarget":
                //获取标靶配置信息
                CylinderTargetBehaviour ctb = go.GetComponent<CylinderTargetBehaviour>();
                //生成圆锥MeshFilter
                MeshFilter mf = go.AddComponent<MeshFilter>();
                // The sizes are divided by the object's scale because the transform scales the
                // mesh again. For example, TopDiameter 0.2 at scale 0.1 gives a top radius of 1.
                float scale = go.transform.localScale.x;
                mf.mesh = MeshGenerator.CreateCone(ctb.TopDiameter / scale / 2, ctb.BottomDiameter / scale / 2, ctb.SideLength / scale, 32, false, true, true, false);
                //添加mask组件将扫描到的物体赋予遮罩效果
                go.AddComponent<MaskOutBehaviour>();
                break;
            case "ImageTarget":
                //图片标靶安装TurnOffBehaviour
                go.AddComponent<TurnOffBehaviour>();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 切换前后摄像机
    /// </summary>
    public void SelectFrontOrBackCamera()
    {
        // The camera is stopped and deinitialized before Init with the other direction, and Start
        // comes last.
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_BACK)
        {
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
        }
        else
        {
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
        }
        CameraDevice.Instance.Start();
    }

    public void OpenArCamera()
    {
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
        CameraDevice.Instance.Start();
        // Focus mode is set after Start.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        
    }

    public void CloseArCamera()
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
    }

    public void OpenFlash()
    {
       CameraDevice.Instance.SetFlashTorchMode(true);
    }
    public void CloseFlash()
    {
        CameraDevice.Instance.SetFlashTorchMode(false);
    }
}
