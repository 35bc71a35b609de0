// Stand-in for DOTween's DOTweenAnimationType enum (the only DOTween symbol the app uses); no tweening here.
// Declaring DG.Tweening.Core also makes the namespace DG.Tweening exist, which the app's `using DG.Tweening;` lines need.
namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade,
        Text,
        PunchPosition,
        PunchRotation,
        PunchScale,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        CameraAspect,
        CameraBackgroundColor,
        CameraFieldOfView,
        CameraOrthoSize,
        CameraPixelRect,
        CameraRect
    }
}
