/// <summary>
/// 模板化资源的统配接口
/// </summary>
public interface ITemplatable
{
    /// <summary>
	/// 是否为模板资源;
	/// </summary>
	bool IsTemplate { get; set; }

	/// <summary>
	/// 模板名
	/// </summary>
	string TemplateName { get; set; }
}
