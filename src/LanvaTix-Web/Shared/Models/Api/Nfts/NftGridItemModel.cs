using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// One NFT card in a list.
    /// </summary>
    public class NftGridItemModel
    {
        public string Guid { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string MediaUrl { get; set; } = string.Empty;
        public string AltText { get; set; } = string.Empty;
        public Blockchain Chain { get; set; }
        public string CollectionName { get; set; } = string.Empty;
        public string CollectionUrl { get; set; } = string.Empty;
        public string CreatorName { get; set; } = string.Empty;

        /// <summary>
        /// The price as shown; "" when not for sale.
        /// </summary>
        public string PriceFormat { get; set; } = string.Empty;

        public bool IsForSale { get; set; }
        public int Favorites { get; set; }
    }
}
