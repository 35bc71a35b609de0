using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's managers by name, each on a GameObject of its own that is kept across scene loads.
/// Used as TSingleton&lt;ManagerCollect&gt;.Instance.
/// </summary>
public class ManagerCollect
{
    private readonly Dictionary<string, Component> managers = new Dictionary<string, Component>();

    private ManagerCollect()
    {
    }

    /// <summary>
    /// Makes the manager on a new GameObject named name; a live manager already added under that
    /// name is returned instead.
    /// </summary>
    public T AddManager<T>(string name) where T : Component
    {
        T manager = GetManager<T>(name);
        if (manager != null)
        {
            return manager;
        }

        GameObject go = new GameObject(name);
        Object.DontDestroyOnLoad(go);
        manager = go.AddComponent<T>();
        managers[name] = manager;
        return manager;
    }

    /// <summary>
    /// The manager added under name, or null when there is none (or it was destroyed).
    /// </summary>
    public T GetManager<T>(string name) where T : Component
    {
        Component manager;
        if (managers.TryGetValue(name, out manager) && manager != null)
        {
            return manager as T;
        }
        return null;
    }
}
