/*
 * Carries only whether a listing request succeeded, with no message or data.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    public class NftListingResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
