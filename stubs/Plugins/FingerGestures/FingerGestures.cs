// Stand-in for the FingerGestures plugin's FingerGestures component (no touch screen here): the host performs gestures.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gestures are recognised only while this component is enabled on an active object. The host performs a
/// drag, swipe or pinch with the static Simulate* calls; each report goes by SendMessage to every object
/// holding an enabled FingerGestures (where the app's GestureManager sits): a drag as OnDrag and OnMacroDrag
/// (the app's two drag recognizers), a pinch as OnPinch. Reports are delivered at once, in order:
/// Started, one InProgress per step, Ended.
/// </summary>
public class FingerGestures : MonoBehaviour
{
    /// <summary>
    /// A one-finger drag from one screen point to another in the given number of steps.
    /// </summary>
    public static void SimulateDrag(Vector2 from, Vector2 to, int steps)
    {
        if (steps < 1)
        {
            steps = 1;
        }
        DragGesture drag = new DragGesture();
        drag.Position = from;
        drag.State = GestureRecognitionState.Started;
        SendDrag(drag);

        Vector2 previous = from;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 position = Vector2.Lerp(from, to, (float)i / steps);
            drag.Position = position;
            drag.DeltaMove = position - previous;
            drag.TotalMove = position - from;
            drag.State = GestureRecognitionState.InProgress;
            SendDrag(drag);
            previous = position;
        }

        drag.DeltaMove = Vector2.zero;
        drag.State = GestureRecognitionState.Ended;
        SendDrag(drag);
    }

    /// <summary>
    /// A swipe is a fast drag: one step from one point to the other.
    /// </summary>
    public static void SimulateSwipe(Vector2 from, Vector2 to)
    {
        SimulateDrag(from, to, 1);
    }

    /// <summary>
    /// A two-finger pinch whose gap goes from startGap to endGap (pixels) in the
    /// given number of steps; Delta is each step's change of the gap.
    /// </summary>
    public static void SimulatePinch(float startGap, float endGap, int steps)
    {
        if (steps < 1)
        {
            steps = 1;
        }
        PinchGesture pinch = new PinchGesture();
        float previousGap = startGap;
        pinch.State = GestureRecognitionState.Started;
        Send("OnPinch", pinch);

        for (int i = 1; i <= steps; i++)
        {
            float gap = startGap + (endGap - startGap) * i / steps;
            pinch.Delta = gap - previousGap;
            previousGap = gap;
            pinch.State = GestureRecognitionState.InProgress;
            Send("OnPinch", pinch);
        }

        pinch.Delta = 0f;
        pinch.State = GestureRecognitionState.Ended;
        Send("OnPinch", pinch);
    }

    private static void SendDrag(DragGesture drag)
    {
        Send("OnDrag", drag);
        Send("OnMacroDrag", drag);
    }

    /// <summary>
    /// One message to each object that holds an enabled FingerGestures, checked again for every report.
    /// </summary>
    private static void Send(string message, Gesture gesture)
    {
        List<GameObject> receivers = new List<GameObject>();
        foreach (FingerGestures fingerGestures in FindObjectsOfType<FingerGestures>())
        {
            if (fingerGestures.isActiveAndEnabled && !receivers.Contains(fingerGestures.gameObject))
            {
                receivers.Add(fingerGestures.gameObject);
            }
        }
        foreach (GameObject receiver in receivers)
        {
            receiver.SendMessage(message, gesture);
        }
    }
}
