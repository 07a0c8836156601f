/*
 * Holds what a checkout shows for one listing: the listing and NFT ids, the NFT's name, media and
 * chain, the currency's icon and code, and the unit price as a decimal and as USD text. It also
 * carries the copies left and whether buying is allowed.
 */
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// A listing as the checkout shows it.
    /// </summary>
    public class NftListingCheckoutModel
    {
        public string ListingGuid { get; set; } = string.Empty;
        public string NftGuid { get; set; } = string.Empty;
        public string NftName { get; set; } = string.Empty;
        public string MediaUrl { get; set; } = string.Empty;
        public Blockchain Chain { get; set; }
        public string CurrencyIcon { get; set; } = string.Empty;
        public string CurrencyCode { get; set; } = string.Empty;
        public decimal UnitPriceCrypto { get; set; }
        public string UnitPriceUsdFormat { get; set; } = string.Empty;

        /// <summary>
        /// Copies still available in the listing.
        /// </summary>
        public int Quantity { get; set; }

        public bool IsCanBuy { get; set; }
    }
}
