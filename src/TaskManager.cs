using System;
using UnityEngine;

/// <summary>
/// Runs the app's coroutines and raises OnUpdate every frame.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public event Action OnUpdate;

    void Update()
    {
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }
}
