namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    public class NftSaveResultModel
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// The saved NFT's guid.
        /// </summary>
        public string NftGuiId { get; set; } = string.Empty;
    }
}
