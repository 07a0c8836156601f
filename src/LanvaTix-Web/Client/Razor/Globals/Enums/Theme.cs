namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    /// <summary>
    /// Look of a button.
    /// </summary>
    public enum Theme
    {
        Primary,
        Secondary,
        Danger,
        Outline,
        OutlineDark,
        OutlineGray,
        Tab
    }
}
