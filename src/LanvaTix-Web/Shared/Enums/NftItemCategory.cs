/*
 * Media kind of an NFT item's file; Image is 0.
 */
namespace LanvaTix.Customer.Web.Shared.Enums
{
    public enum NftItemCategory
    {
        Image,
        Audio,
        Video,
        Pdf,
        Zip
    }
}
