namespace LanvaTix.Customer.Web.Client.Razor.Models
{
    /// <summary>
    /// One choice of a dropdown list.
    /// </summary>
    public class DropdownListItem
    {
        public string Text { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
    }
}
