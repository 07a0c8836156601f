namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    /// <summary>
    /// Which input a form field renders.
    /// </summary>
    public enum ControlType
    {
        Text,
        TextArea,
        Hidden,
        DateRange
    }
}
