public class VMDataInfo {

    /// <summary>
    /// Compared with TrackableName and then written to the object's name.
    /// </summary>
    public string name;
    /// <summary>
    /// 模型类型
    /// </summary>
    public string type;
}
