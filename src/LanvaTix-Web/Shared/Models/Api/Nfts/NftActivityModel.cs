using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// One activity row of an NFT's page.
    /// </summary>
    public class NftActivityModel
    {
        public NftEventType Event { get; set; }

        /// <summary>
        /// Icon CSS class of the chain's currency, e.g. "icon-eth".
        /// </summary>
        public string CurrencyIcon { get; set; } = string.Empty;

        public decimal PriceChain { get; set; }
        public string PriceUsdFormat { get; set; } = string.Empty;
        public string FromUserName { get; set; } = string.Empty;
        public string FromAddress { get; set; } = string.Empty;
        public string ToUserName { get; set; } = string.Empty;
        public string ToAddress { get; set; } = string.Empty;

        /// <summary>
        /// When it happened, in UTC.
        /// </summary>
        public DateTime Date { get; set; }
    }
}
