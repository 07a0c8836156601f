namespace LanvaTix.Customer.Web.Shared.Enums
{
    /// <summary>
    /// Which list of NFTs or collections a grid shows.
    /// </summary>
    public enum PrivezoNftItemsType
    {
        Marketplace,
        Collection,
        Created,
        ForSale,
        Collected,
        UserCreated,
        UserForSale,
        UserCollected,
        UserFavorited
    }
}
