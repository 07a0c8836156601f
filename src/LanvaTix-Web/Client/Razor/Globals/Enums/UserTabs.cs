namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    /// <summary>
    /// The tabs of a user's page. Created is 0: it is the tab shown first.
    /// </summary>
    public enum UserTabs
    {
        Created,
        ForSale,
        Collected,
        Favorited
    }
}
