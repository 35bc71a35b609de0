using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drags a main page or a detail page with the pointer, on the enabled axes, keeping the page's
/// anchored position between MinSceen and MaxSceen; a pull down past scrolllimit is a drop-down.
/// </summary>
public class FullPageDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform MainPageRect;
    public RectTransform DetailPageRect;
    public DotInstanceControl dotctrl;
    public ScrollSnapRect ssr;
    public Text textTest;
    public Text btnTextTest;

    public float MinSceen;
    public float MaxSceen;
    public bool Horizontal;
    public bool Vertical = true;
    // Which page follows the drag: the main page first, else the detail page.
    public bool IsFullScroll = true;
    public bool IsDetailScroll;
    public bool _isUpdateCompleted = true;
    // Distance the pointer must be pulled down in one drag to count as a drop-down.
    public float scrolllimit = 100f;

    private Vector2 dragStart;
    private bool dropdown;
    private float mainMaxHeight;

    /// <summary>
    /// The last drag step, on the enabled axes only.
    /// </summary>
    public Vector2 Delta { get; private set; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStart = eventData.position;
        dropdown = false;
        Delta = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 step = eventData.delta;
        if (!Horizontal)
        {
            step.x = 0f;
        }
        if (!Vertical)
        {
            step.y = 0f;
        }
        Delta = step;

        RectTransform page = IsFullScroll ? MainPageRect : (IsDetailScroll ? DetailPageRect : null);
        if (page != null)
        {
            Vector2 pos = page.anchoredPosition + step;
            if (Horizontal)
            {
                pos.x = Mathf.Clamp(pos.x, MinSceen, MaxSceen);
            }
            if (Vertical)
            {
                pos.y = Mathf.Clamp(pos.y, MinSceen, MaxSceen);
            }
            page.anchoredPosition = pos;
        }

        if (Vertical && dragStart.y - eventData.position.y > scrolllimit)
        {
            dropdown = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The page stays where the drag left it; Delta keeps the last step.
    }

    /// <summary>
    /// True when the last drag pulled down past scrolllimit.
    /// </summary>
    public bool isDropdown()
    {
        return dropdown;
    }

    public void isUpdateCompleted(bool b)
    {
        _isUpdateCompleted = b;
    }

    /// <summary>
    /// Makes the main page maxHeight tall and puts it at middlePoint.
    /// </summary>
    public void SetMainPageMaxHeight(float middlePoint, float maxHeight)
    {
        mainMaxHeight = maxHeight;
        if (MainPageRect == null)
        {
            return;
        }
        MainPageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maxHeight);
        Vector2 pos = MainPageRect.anchoredPosition;
        pos.y = middlePoint;
        MainPageRect.anchoredPosition = pos;
    }

    /// <summary>
    /// Makes the detail page as tall as the main page's maximum height.
    /// </summary>
    public void SetDetailPageMaxHeight()
    {
        if (DetailPageRect == null)
        {
            return;
        }
        DetailPageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mainMaxHeight);
    }
}
