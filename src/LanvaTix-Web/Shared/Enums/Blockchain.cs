/*
 * The chain a sign-in or collection is on; Stellar is the default 0.
 */
namespace LanvaTix.Customer.Web.Shared.Enums
{
    public enum Blockchain
    {
        Stellar,
        Ethereum,
        Polygon,
        Mintme,
        MultiChain
    }
}
