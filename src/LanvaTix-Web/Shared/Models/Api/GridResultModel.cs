namespace LanvaTix.Customer.Web.Shared.Models.Api
{
    /// <summary>
    /// One page of a list: the items of the page and the count of all matching items.
    /// </summary>
    public class GridResultModel<T>
    {
        public List<T> Items { get; set; } = new List<T>();
        public int Total { get; set; }
    }
}
