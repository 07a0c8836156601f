using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// What a page needs to build an NFT's chain/contract/token route.
    /// </summary>
    public class NftMiniDetailModel
    {
        public bool IsMintProcessing { get; set; }
        public Blockchain Chain { get; set; }
        public string ContractAddress { get; set; } = string.Empty;
        public string TokenId { get; set; } = string.Empty;
    }
}
