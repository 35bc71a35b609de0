using UnityEngine;

/// <summary>
/// 启动组件: sits on the main scene object, which Global.MainTick refers to. Start creates the
/// Launcher on an object of its own (LaunchEnd destroys the Launcher's object) and runs the launch.
/// </summary>
public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Set once the Launcher has raised OnLaunchEnd.
    /// </summary>
    public bool IsLaunchEnded { get; private set; }

    void Awake()
    {
        Global.MainTick = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Launcher launcher = new GameObject("Launcher").AddComponent<Launcher>();
        launcher.OnLaunchEnd += OnLaunchEnd;
        launcher.Launch();
    }

    void OnLaunchEnd()
    {
        IsLaunchEnded = true;
        Debug.Log("[OnLaunchEnd]");
    }
}
