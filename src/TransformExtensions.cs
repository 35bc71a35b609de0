/*
 * Extension helpers that reset a transform in its parent's space or change one scale axis.
 */
using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Local position zero, rotation identity, scale one.
    /// </summary>
    public static void Reset(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static void SetScaleX(this RectTransform t, float x)
    {
        // localScale yields a copy of the struct, so the axis is set on the copy and the whole
        // vector is assigned back, which keeps the other two axes.
        Vector3 scale = t.localScale;
        scale.x = x;
        t.localScale = scale;
    }

    public static void SetScaleY(this RectTransform t, float y)
    {
        Vector3 scale = t.localScale;
        scale.y = y;
        t.localScale = scale;
    }
}
