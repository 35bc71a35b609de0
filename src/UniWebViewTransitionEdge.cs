/// <summary>
/// Edge a web view transition uses; None, zero, is the default.
/// </summary>
public enum UniWebViewTransitionEdge : int
{
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4,
}
