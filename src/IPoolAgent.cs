/// <summary>
/// 缓冲池管理individual节点的回调接口
/// </summary>
public interface IPoolAgent
{
    /// <summary>
    /// Hands each pooled item its tag and owning pool component.
    /// </summary>
    void OnInit(string tag, UnityEngine.Component pool);

    void OnReset();

    void OnRelease();

    void OnClear();
}
