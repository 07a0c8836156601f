namespace LanvaTix.Customer.Web.Shared.Models.Api
{
    /// <summary>
    /// Which chains the signed-in user has a wallet linked on.
    /// </summary>
    public class ConnectedChainsModel
    {
        public bool IsEthereum { get; set; }
        public bool IsPolygon { get; set; }
        public bool IsStellar { get; set; }
    }
}
