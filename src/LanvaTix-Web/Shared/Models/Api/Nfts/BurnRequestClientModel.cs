namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// What the wallet must sign to burn copies of an NFT.
    /// </summary>
    public class BurnRequestClientModel
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Stellar: the unsigned transaction XDR; Ethereum/Polygon: the hex call data.
        /// </summary>
        public string TransactionHash { get; set; } = string.Empty;

        public string FromWalletAddress { get; set; } = string.Empty;

        /// <summary>
        /// EVM chain id in hex, e.g. "0x89".
        /// </summary>
        public string ChainId { get; set; } = string.Empty;
    }
}
