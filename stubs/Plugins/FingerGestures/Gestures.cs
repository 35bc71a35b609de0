// Stand-in for the FingerGestures plugin's gesture classes (no touch screen here): the data its messages carry.
using UnityEngine;

public enum GestureRecognitionState
{
    Ready,
    Started,
    InProgress,
    Failed,
    Ended,
    Recognized
}

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}

/// <summary>
/// One gesture as its recognizer reports it; FingerGestures.Simulate* fill it in.
/// </summary>
public abstract class Gesture
{
    public Vector2 Position { get; internal set; }
    public GestureRecognitionState State { get; internal set; } = GestureRecognitionState.Ready;
}

/// <summary>
/// A gesture reported over several frames; its phase follows its state.
/// </summary>
public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase
    {
        get
        {
            switch (State)
            {
                case GestureRecognitionState.Started:
                    return ContinuousGesturePhase.Started;
                case GestureRecognitionState.InProgress:
                    return ContinuousGesturePhase.Updated;
                case GestureRecognitionState.Ended:
                case GestureRecognitionState.Recognized:
                    return ContinuousGesturePhase.Ended;
                default:
                    return ContinuousGesturePhase.None;
            }
        }
    }
}

public class DragGesture : ContinuousGesture
{
    /// <summary>
    /// The move since the last report.
    /// </summary>
    public Vector2 DeltaMove { get; internal set; }

    /// <summary>
    /// The move since the drag started.
    /// </summary>
    public Vector2 TotalMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>
    /// The change of the gap between the two fingers since the last report.
    /// </summary>
    public float Delta { get; internal set; }
}
