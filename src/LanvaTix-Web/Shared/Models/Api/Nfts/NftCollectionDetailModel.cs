/*
 * Everything a collection's page shows as the API returns it: text, images, owner details, social
 * links, status flags, counts and tags.
 */
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// A collection's page.
    /// </summary>
    public class NftCollectionDetailModel
    {
        /// <summary>
        /// Strings start empty rather than null, so fields missing from the JSON render as blank
        /// text.
        /// </summary>
        public string Guid { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string DescriptionSocial { get; set; } = string.Empty;
        public string DescriptionHtml { get; set; } = string.Empty;
        public string CoverImageUrl { get; set; } = string.Empty;
        public string CollectionAvatar { get; set; } = string.Empty;
        public string OwnerUserName { get; set; } = string.Empty;
        public string OwnerAvatar { get; set; } = string.Empty;
        public string OwnerDisplayName { get; set; } = string.Empty;
        public string OwnerDescriptionHtml { get; set; } = string.Empty;
        public string Website { get; set; } = string.Empty;
        public string SocialTwitter { get; set; } = string.Empty;
        public string SocialInstagram { get; set; } = string.Empty;
        public string SocialFacebook { get; set; } = string.Empty;
        public string SocialMedium { get; set; } = string.Empty;
        public string SocialTelegram { get; set; } = string.Empty;
        public string SocialDiscord { get; set; } = string.Empty;

        /// <summary>
        /// The collection's chain; null for a multi-chain collection.
        /// </summary>
        public Blockchain? Chain { get; set; }

        /// <summary>
        /// Should agree with Chain, which is null when this is true.
        /// </summary>
        public bool IsMultiChain { get; set; }
        public bool IsVerified { get; set; }
        public bool IsVerifiedArtist { get; set; }
        public bool IsFeatured { get; set; }
        public bool IsExclusive { get; set; }
        public bool IsOwner { get; set; }
        public bool IsFavorited { get; set; }
        /// <summary>
        /// Counts are plain ints, so an absent field reads 0.
        /// </summary>
        public int Favorites { get; set; }
        public int TotalItems { get; set; }
        public int OwnerCount { get; set; }
        /// <summary>
        /// Floor is nullable, so "no floor" differs from a floor of 0; Volume has no such state and
        /// reads 0 when absent.
        /// </summary>
        public decimal? Floor { get; set; }
        public decimal Volume { get; set; }
        /// <summary>
        /// Starts as an empty list so pages can enumerate tags without a null check, unless the
        /// JSON explicitly sets tags to null.
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();
    }
}
