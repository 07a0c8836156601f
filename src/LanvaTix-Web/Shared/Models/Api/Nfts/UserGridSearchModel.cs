namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// The explore users filter: a user name search and the featured-only flag.
    /// </summary>
    public class UserGridSearchModel
    {
        public string? Username { get; set; }
        public bool IsExclusiveOnly { get; set; }
    }
}
