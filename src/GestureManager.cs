/*
 * Turns drag, macro-drag and pinch gestures into C# events for other code to subscribe to. The
 * object survives scene loads. Recognition is off until CanRecognize is set true: Start copies the
 * flag onto the FingerGestures component, and the setter forwards later changes. OnDrag packs the
 * gesture state into z, OnMacroDrag classifies a finished swipe by direction, and OnPinch forwards
 * pinch deltas only while the pinch is updating.
 */
using UnityEngine;

[RequireComponent (typeof(FingerGestures))]
public class GestureManager : MonoBehaviour {

    //是否可以识别手势
    private bool canRecognize;

    private FingerGestures fingerGesture;

    /// <summary>
    /// 长按状态时的拖拽交互
    /// </summary>
    public event System.Action<Vector3> DragHandler;

    /// <summary>
    /// 拖拽交互
    /// </summary>
    public event System.Action<Vector3> DragForPositionHandler;

    /// <summary>
    /// 滑动
    /// 1 : Right,   2 : Left
    /// 3 : Up,      4 : Down
    /// </summary>
    public event System.Action<int> SlideHandler;

    /// <summary>
    /// 捏合
    /// </summary>
    public event System.Action<float> PinchHandler;


    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        fingerGesture = gameObject.GetComponent<FingerGestures>();
        fingerGesture.enabled = canRecognize;
        
    }

    /// <summary>
    /// z carries the state: 1 for started, 2 for in progress with x and y set to DeltaMove, 3 for
    /// ended, and 0 for any other state, with x and y at zero.
    /// </summary>
    void OnDrag(DragGesture ges)
    {
        Vector3 delta = Vector3.zero;

        if(ges.State == GestureRecognitionState.InProgress)
        {
            delta = ges.DeltaMove;
            delta.z = 2f;
        }
        else if(ges.State == GestureRecognitionState.Ended)
        {
            delta = Vector3.zero;
            delta.z = 3f;
        }
        else if(ges.State == GestureRecognitionState.Started)
        {
            delta = Vector3.zero;
            delta.z = 1f;
        }

        if(DragHandler != null)
        {
            DragHandler(delta);
        }
        // Runs after DragHandler because it overwrites x and y of the same vector with the gesture
        // position while keeping the state in z.
        if(DragForPositionHandler != null)
        {
            delta.x = ges.Position.x;
            delta.y = ges.Position.y;
            DragForPositionHandler(delta);
        }
    }

    void OnMacroDrag(DragGesture ges)
    {
        if(ges.State != GestureRecognitionState.Ended)
        {
            return;
        }

        Vector2 dir = ges.TotalMove.normalized;
        int mode = 0;
        // The absolute cosine to the horizontal. Above 0.8 the swipe is horizontal, and below 0.2
        // it is vertical. For TotalMove (3,4) the value is 0.6, so mode stays 0, and 0 is still
        // sent.
        float dot = Mathf.Abs(Vector2.Dot(dir, Vector2.right));

        if(dot > 0.8f)
        {
            if(ges.TotalMove.x > 0)
            {
                mode = 1;
            }
            else
            {
                mode = 2;
            }
        }
        else if(dot < 0.2f)
        {
            if(ges.TotalMove.y > 0)
            {
                mode = 3;
            }
            else
            {
                mode = 4;
            }
        }

        if(SlideHandler != null)
        {
            SlideHandler(mode);
        }
    }

    void OnPinch(PinchGesture ges)
    {
        if(ges.Phase == ContinuousGesturePhase.Updated)
        {
            if(PinchHandler != null)
            {
                PinchHandler(ges.Delta);
            }
        }
    }

    //禁用手势识别
    public bool CanRecognize
    {
        get
        {
            return canRecognize;
        }
        set
        {
            canRecognize = value;

            // Before Start runs this is null, so the setter only stores the flag and Start applies
            // it later.
            if(fingerGesture)
            {
                fingerGesture.enabled = canRecognize;
            }
        }
    }
}
