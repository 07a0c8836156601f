namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// Answer type of the edit page's burn request; the page reads nothing from it.
    /// </summary>
    public class NftBurnRequestModel
    {
    }
}
