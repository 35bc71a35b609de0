using System;
using UnityEngine.UI;

/// <summary>
/// An image that ReplacePublicUI gives the atlas sprite of this name.
/// </summary>
[Serializable]
public class PublicUIImageWrapper
{
    public Image img;

    public string spriteName;
}
