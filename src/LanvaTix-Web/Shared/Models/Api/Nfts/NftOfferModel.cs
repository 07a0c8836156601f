/*
 * Carries a single offer amount, a decimal with no currency or bounds.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    public class NftOfferModel
    {
        public decimal Amount { get; set; }
    }
}
