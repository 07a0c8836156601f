/*
 * Button size; ButtonCss maps Small to sm, Large to lg, and anything else to md.
 */
namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}
