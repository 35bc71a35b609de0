using System.Collections.Generic;

/// <summary>
/// UI templates of one kind by name, one of them the default.
/// </summary>
public class UITemplates<T> where T : class
{
    private readonly Dictionary<string, T> templates = new Dictionary<string, T>();

    /// <summary>
    /// The last template added with isDefault.
    /// </summary>
    public T Default { get; private set; }

    public void AddTemplate(string name, T template, bool isDefault)
    {
        templates[name] = template;
        if (isDefault)
        {
            Default = template;
        }
    }

    /// <summary>
    /// The template added under name, or null.
    /// </summary>
    public T GetTemplate(string name)
    {
        T template;
        templates.TryGetValue(name, out template);
        return template;
    }
}
