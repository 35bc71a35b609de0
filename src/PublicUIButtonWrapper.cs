using System;
using UnityEngine.UI;

/// <summary>
/// A button whose disabled, pressed and highlighted sprites ReplacePublicUI takes from the atlas;
/// an empty name keeps the button's sprite for that state.
/// </summary>
[Serializable]
public class PublicUIButtonWrapper
{
    public Button btn;

    public string disableSprName;

    public string pressSprName;

    public string highLightSprName;
}
