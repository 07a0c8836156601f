namespace LanvaTix.Customer.Web.Shared.Enums
{
    /// <summary>
    /// How a user signed in. MetaMask starts at 1, so a missing local storage entry (0) is no wallet.
    /// </summary>
    public enum WalletLogin
    {
        MetaMask = 1,
        Rabet,
        Freighter,
        XBull,
        WalletConnect,
        Facebook,
        WalletConnect2,
        Email,
        Google
    }
}
