namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// The Stellar transaction a seller signs to list or delist; empty when nothing needs signing.
    /// </summary>
    public class NftListingStellarClaimableResultModel
    {
        public bool IsSuccess { get; set; }
        public string TransactionForSignHash { get; set; } = string.Empty;
    }
}
