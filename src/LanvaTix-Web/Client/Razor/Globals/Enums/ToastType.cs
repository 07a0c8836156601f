/*
 * Kind of toast; the page base uses Success, Error and Info.
 */
namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    public enum ToastType
    {
        Success,
        Error,
        Warning,
        Info
    }
}
