using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载层: the layer shown during the launch, with a progress value and a line of tips. Its object,
/// "LoadingLayer" with a child Text "Tips", is made under UIRoot when first needed. Tips and
/// progress are also logged, so a run's output shows the launch progress.
/// </summary>
public class LoadingLayer : MonoBehaviour, ITemplatable
{
    private static LoadingLayer layer;

    private static UITemplates<LoadingLayer> templates;

    private static int progressVal;

    private static int renderOrder;

    public bool IsTemplate { get; set; }

    public string TemplateName { get; set; }

    public static Text textTips { get; set; }

    public static UITemplates<LoadingLayer> Templates
    {
        get
        {
            if (templates == null)
            {
                templates = new UITemplates<LoadingLayer>();
            }
            return templates;
        }
        set { templates = value; }
    }

    public static bool IsShow
    {
        get { return layer != null && layer.gameObject.activeSelf; }
    }

    /// <summary>
    /// The layer, made (hidden) when first needed.
    /// </summary>
    private static LoadingLayer GetLayer()
    {
        if (layer == null)
        {
            GameObject go = new GameObject("LoadingLayer", typeof(RectTransform));
            GameObject uiroot = GameObject.Find("UIRoot");
            if (uiroot != null)
            {
                go.transform.SetParent(uiroot.transform, false);
            }
            layer = go.AddComponent<LoadingLayer>();

            GameObject tips = new GameObject("Tips");
            tips.transform.SetParent(go.transform, false);
            textTips = tips.AddComponent<Text>();
            textTips.text = string.Empty;

            go.SetActive(false);
        }
        return layer;
    }

    public static void Show()
    {
        GetLayer().gameObject.SetActive(true);
        Debug.Log("[LoadingLayer] show");
    }

    public static void Hide()
    {
        if (layer != null)
        {
            layer.gameObject.SetActive(false);
            Debug.Log("[LoadingLayer] hide");
        }
    }

    /// <summary>
    /// Progress in percent.
    /// </summary>
    public static void SetProgressbarValue(int value)
    {
        progressVal = value;
        Debug.Log("[LoadingLayer] progress: " + value);
    }

    public static int GetProgressVal()
    {
        return progressVal;
    }

    public static void SetProgressbarTips(string tips)
    {
        // Makes the layer and its tips Text when first needed.
        GetLayer();
        if (textTips != null)
        {
            textTips.text = tips;
        }
        Debug.Log("[LoadingLayer] tips: " + tips);
    }

    /// <summary>
    /// The sorting order of the layer's Canvas when it has one, else the order last set.
    /// </summary>
    public static int GetRenderOrder()
    {
        Canvas canvas = GetLayer().GetComponent<Canvas>();
        if (canvas != null)
        {
            return canvas.sortingOrder;
        }
        return renderOrder;
    }

    public static void SetRenderOrder(int order)
    {
        renderOrder = order;
        Canvas canvas = GetLayer().GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.sortingOrder = order;
        }
    }

    /// <summary>
    /// Keeps the layer on top of its siblings.
    /// </summary>
    public static void Stick()
    {
        GetLayer().transform.SetAsLastSibling();
    }
}
