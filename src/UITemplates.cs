using System.Collections.Generic;

/// <summary>
/// UI templates of one kind, kept by name (the callers only add them).
/// </summary>
public class UITemplates<T> where T : class
{
    private readonly Dictionary<string, T> templates = new Dictionary<string, T>();

    public void AddTemplate(string name, T template, bool isDefault)
    {
        templates[name] = template;
    }
}
