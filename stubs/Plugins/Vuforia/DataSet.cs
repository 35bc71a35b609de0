// Stand-in for the Vuforia SDK's DataSet (no image recognition): reads the dataset XML and makes the target objects.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Load reads the targets of a dataset XML: a QCARConfig root whose Tracking element holds
    /// ImageTarget (name, size="w h") and CylinderTarget (name, sideLength, topDiameter, bottomDiameter)
    /// elements. When its ObjectTracker activates it, each target takes the scene's behaviour of its type
    /// set to its name, as Vuforia does, or one GameObject is made for it with an ImageTargetBehaviour or
    /// CylinderTargetBehaviour; like Vuforia's, its scale is the target's width (image) or side length (cylinder).
    /// </summary>
    public class DataSet
    {
        private class TargetInfo
        {
            public string Type;
            public string Name;
            public float Width;
            public float SideLength;
            public float TopDiameter;
            public float BottomDiameter;
        }

        private readonly List<TargetInfo> mTargets = new List<TargetInfo>();
        private readonly List<DataSetTrackableBehaviour> mBehaviours = new List<DataSetTrackableBehaviour>();

        internal DataSet()
        {
        }

        internal bool IsLoaded { get; private set; }

        /// <summary>
        /// STORAGE_ABSOLUTE takes the path as it is, STORAGE_APPRESOURCE under streamingAssetsPath,
        /// STORAGE_APP under persistentDataPath. False when the dataset is already loaded, or the file is
        /// missing, unreadable, or not a QCARConfig.
        /// </summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            if (IsLoaded || string.IsNullOrEmpty(path))
            {
                return false;
            }
            string fullPath = path;
            if (storageType == VuforiaUnity.StorageType.STORAGE_APPRESOURCE)
            {
                fullPath = System.IO.Path.Combine(Application.streamingAssetsPath, path);
            }
            else if (storageType == VuforiaUnity.StorageType.STORAGE_APP)
            {
                fullPath = System.IO.Path.Combine(Application.persistentDataPath, path);
            }
            if (!File.Exists(fullPath))
            {
                Debug.LogError("DataSet: no dataset file at " + fullPath);
                return false;
            }

            List<TargetInfo> targets = new List<TargetInfo>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(fullPath);
                XmlElement root = doc.DocumentElement;
                if (root == null || root.Name != "QCARConfig")
                {
                    Debug.LogError("DataSet: " + fullPath + " has no QCARConfig root");
                    return false;
                }
                foreach (XmlNode section in root.ChildNodes)
                {
                    foreach (XmlNode node in section.ChildNodes)
                    {
                        XmlElement element = node as XmlElement;
                        if (element == null
                            || (element.Name != "ImageTarget" && element.Name != "CylinderTarget"))
                        {
                            continue;
                        }
                        TargetInfo info = new TargetInfo();
                        info.Type = element.Name;
                        info.Name = element.GetAttribute("name");
                        string[] size = element.GetAttribute("size")
                            .Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                        info.Width = size.Length > 0 ? ParseFloat(size[0]) : 0f;
                        info.SideLength = ParseFloat(element.GetAttribute("sideLength"));
                        info.TopDiameter = ParseFloat(element.GetAttribute("topDiameter"));
                        info.BottomDiameter = ParseFloat(element.GetAttribute("bottomDiameter"));
                        targets.Add(info);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("DataSet: cannot read " + fullPath + ": " + e.Message);
                return false;
            }

            mTargets.Clear();
            mTargets.AddRange(targets);
            IsLoaded = true;
            return true;
        }

        /// <summary>
        /// Binds or makes the target objects once; a later activation finds them made.
        /// </summary>
        internal void CreateTrackableBehaviours()
        {
            if (mBehaviours.Count > 0)
            {
                return;
            }
            foreach (TargetInfo info in mTargets)
            {
                System.Type type = info.Type == "CylinderTarget" ? typeof(CylinderTargetBehaviour) : typeof(ImageTargetBehaviour);
                DataSetTrackableBehaviour inScene = Object.FindObjectsOfType(type).Cast<DataSetTrackableBehaviour>()
                    .FirstOrDefault(b => b.TrackableName == info.Name && !b.IsBound);
                // Vuforia names the objects it makes at run time this way; the app renames them.
                GameObject go = inScene != null ? inScene.gameObject : new GameObject("New Game Object");
                float scale;
                if (info.Type == "CylinderTarget")
                {
                    CylinderTargetBehaviour cylinder = (CylinderTargetBehaviour)inScene ?? go.AddComponent<CylinderTargetBehaviour>();
                    cylinder.TopDiameter = info.TopDiameter;
                    cylinder.BottomDiameter = info.BottomDiameter;
                    cylinder.SideLength = info.SideLength;
                    mBehaviours.Add(cylinder);
                    scale = info.SideLength;
                }
                else
                {
                    mBehaviours.Add(inScene ?? go.AddComponent<ImageTargetBehaviour>());
                    scale = info.Width;
                }
                mBehaviours[mBehaviours.Count - 1].TrackableName = info.Name;
                mBehaviours[mBehaviours.Count - 1].IsBound = true;
                if (scale > 0f)
                {
                    go.transform.localScale = new Vector3(scale, scale, scale);
                }
            }
        }

        internal void DestroyTrackableBehaviours()
        {
            foreach (DataSetTrackableBehaviour behaviour in mBehaviours)
            {
                if (behaviour != null)
                {
                    Object.Destroy(behaviour.gameObject);
                }
            }
            mBehaviours.Clear();
        }

        private static float ParseFloat(string text)
        {
            float value;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0f;
        }
    }
}
