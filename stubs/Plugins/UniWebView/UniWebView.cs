// Stand-in for the UniWebView plugin (no web view on this machine): the view's visibility, insets and flags as state.
using System;
using UnityEngine;

/// <summary>
/// A web view with no page: Show and Hide set Visible and call finishAction at once (no transition is
/// drawn); the insets and flags are kept.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public bool toolBarShow;

    public bool backButtonEnable { get; set; } = true;

    public bool immersiveMode { get; set; } = true;

    public UniWebViewEdgeInsets insets { get; set; } = new UniWebViewEdgeInsets(0, 0, 0, 0);

    /// <summary>
    /// Host read-back: whether the view is shown.
    /// </summary>
    public bool Visible { get; private set; }

    public bool Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None,
        float duration = 0.4f, Action finishAction = null)
    {
        Visible = true;
        if (finishAction != null)
        {
            finishAction();
        }
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None,
        float duration = 0.4f, Action finishAction = null)
    {
        Visible = false;
        if (finishAction != null)
        {
            finishAction();
        }
        return true;
    }
}

/// <summary>
/// The web view's distances from the screen's edges, in pixels.
/// </summary>
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}
