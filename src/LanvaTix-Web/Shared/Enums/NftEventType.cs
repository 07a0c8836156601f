/*
 * Kind of activity row on NFT and collection pages; List is 0.
 */
namespace LanvaTix.Customer.Web.Shared.Enums
{
    public enum NftEventType
    {
        List,
        Sale,
        Transfer,
        Mint,
        Offer
    }
}
