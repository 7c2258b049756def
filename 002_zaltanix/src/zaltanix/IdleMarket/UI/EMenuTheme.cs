namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Background theme of a menu. A sale's popup_color + 1 gives its theme.
    /// </summary>
    public enum EMenuTheme
    {
        NONE,
        BLUE,
        GREEN,
        RED,
        PURPLE,
        YELLOW
    }
}
