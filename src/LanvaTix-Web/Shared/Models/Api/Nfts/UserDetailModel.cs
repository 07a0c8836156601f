/*
 * Carries a user's public page as one object: names, three forms of the bio, cover and avatar
 * images, one wallet address, the join date as ready text, social fields, a website and the
 * verified-artist flag.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// A user's public page.
    /// </summary>
    public class UserDetailModel
    {
        public string UserName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        /// <summary>
        /// Description, DescriptionSocial and DescriptionHtml are separate strings, so each form of
        /// the bio must be set on its own; nothing here derives one from another.
        /// </summary>
        public string Description { get; set; } = string.Empty;
        public string DescriptionSocial { get; set; } = string.Empty;
        public string DescriptionHtml { get; set; } = string.Empty;
        public string CoverPhoto { get; set; } = string.Empty;
        public string Avatar { get; set; } = string.Empty;
        /// <summary>
        /// A single address, not a list of wallets.
        /// </summary>
        public string WalletAddress { get; set; } = string.Empty;

        /// <summary>
        /// Shown after "Joined ", already formatted (e.g. "March 2024").
        /// </summary>
        public string JoinDate { get; set; } = string.Empty;

        public string SocialTwitter { get; set; } = string.Empty;
        public string SocialInstagram { get; set; } = string.Empty;
        public string SocialFacebook { get; set; } = string.Empty;
        public string SocialMedium { get; set; } = string.Empty;
        public string SocialTelegram { get; set; } = string.Empty;
        public string SocialDiscord { get; set; } = string.Empty;
        public string Website { get; set; } = string.Empty;
        public bool IsVerifiedArtist { get; set; }
    }
}
