/// <summary>
/// Saved chat tab (PlayerPrefs ChatViewPos: 0 all, 1 alliance).
/// </summary>
public enum EChattingViewPos
{
    Center = 1
}
