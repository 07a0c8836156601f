using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// One collection card in a list.
    /// </summary>
    public class NftCollectionGridModel
    {
        public string Url { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string CoverImageUrl { get; set; } = string.Empty;
        public string CollectionAvatar { get; set; } = string.Empty;
        public string OwnerUserName { get; set; } = string.Empty;
        public int TotalItems { get; set; }

        /// <summary>
        /// null for a multi-chain collection.
        /// </summary>
        public Blockchain? Chain { get; set; }
    }
}
