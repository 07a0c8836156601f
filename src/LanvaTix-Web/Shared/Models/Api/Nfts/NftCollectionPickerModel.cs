namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    /// <summary>
    /// One of the caller's collections an NFT can be moved into.
    /// </summary>
    public class NftCollectionPickerModel
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }
}
