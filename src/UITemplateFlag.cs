using UnityEngine;

/// <summary>
/// Marks a UI template object with its type and sub-type.
/// </summary>
public class UITemplateFlag : MonoBehaviour
{
    public string type;

    public string subType;
}
