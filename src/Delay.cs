/*
 * Hides its object for delayTime seconds each time it is enabled after Start, then shows it again.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 1;
    bool isOnEnable;

    public bool delayOnStart;
    bool isStart;

    void Start()
    {
        isStart = true;
        if (delayOnStart)
        {
            OnEnable();
        }
    }

    void OnEnable()
    {
        if (isOnEnable || !isStart)
        {
            return;
        }
        // Deactivating before Invoke keeps OnDisable's CancelInvoke from cancelling the new call.
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
        isOnEnable = true;
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void DelayFunc()
    {
        gameObject.SetActive(true);
        isOnEnable = false;
    }

}
