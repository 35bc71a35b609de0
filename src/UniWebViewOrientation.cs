/// <summary>
/// Web view orientation: portrait is zero, the enum's default value.
/// </summary>
public enum UniWebViewOrientation : int
{
    Portrait = 0,
    LandScape = 1,
}
