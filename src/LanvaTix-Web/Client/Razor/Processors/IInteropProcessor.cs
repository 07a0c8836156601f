using LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask;

namespace LanvaTix.Customer.Web.Client.Razor.Processors
{
    /// <summary>
    /// The browser calls of interop.js: page helpers and the wallets the browser holds.
    /// The Stellar calls return an empty string when the user rejects or the wallet fails.
    /// </summary>
    public interface IInteropProcessor
    {
        Task ScrollToTop();

        Task CopyClipboard(string? text);

        Task LightBoxRefresh();

        Task InitReadMore();

        Task ToggleSidebarFilter();

        /// <summary>
        /// The MetaMask account, or an empty string.
        /// </summary>
        Task<string> MetaMaskConnect();

        /// <summary>
        /// True when MetaMask is now on the chain (hex id, e.g. "0x89").
        /// </summary>
        Task<bool> MetaMaskSwitchToChain(string chainIdHex);

        Task<MetamaskRpcResponseMessage> MetaMaskSubmit(MetamaskRpcRequestMessage request);

        Task<bool> RabetIsUnlocked();

        Task<string> RabetConnect();

        Task<string> RabetSignAndSubmit(string xdr);

        Task<string> FreighterConnect();

        Task<string> FreighterSignAndSubmit(string xdr);

        Task<string> XBullConnect();

        Task<string> XBullSignAndSubmit(string xdr);

        Task<string> WalletConnectStellarGetPublicKey();

        Task<string> WalletConnectStellarSignAndSubmit(string xdr);
    }
}
