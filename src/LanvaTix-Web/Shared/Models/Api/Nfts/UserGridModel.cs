namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// One user card on the explore users page.
    /// </summary>
    public class UserGridModel
    {
        public string UserName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string Avatar { get; set; } = string.Empty;
        public string CoverPhoto { get; set; } = string.Empty;
        public bool IsVerifiedArtist { get; set; }
    }
}
