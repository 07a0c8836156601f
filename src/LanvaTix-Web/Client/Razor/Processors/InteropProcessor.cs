/*
 * Maps each interface method one-to-one onto a function of the page's interop JavaScript object,
 * passing arguments through IJSRuntime and returning the result unchanged. Void calls use
 * InvokeVoidAsync; value calls use InvokeAsync with the expected type. Nothing is caught, so a
 * script error reaches the caller as a JSException. Wallet results are not checked, so empty
 * strings from the script come back as they are.
 */
using LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask;
using Microsoft.JSInterop;

namespace LanvaTix.Customer.Web.Client.Razor.Processors
{
    public class InteropProcessor : IInteropProcessor
    {
        private readonly IJSRuntime _js;

        public InteropProcessor(IJSRuntime js)
        {
            _js = js;
        }

        public async Task ScrollToTop() => await _js.InvokeVoidAsync("interop.scrollToTop");

        public async Task CopyClipboard(string? text) => await _js.InvokeVoidAsync("interop.copyClipboard", text);

        public async Task LightBoxRefresh() => await _js.InvokeVoidAsync("interop.lightBoxRefresh");

        public async Task InitReadMore() => await _js.InvokeVoidAsync("interop.initReadMore");

        public async Task ToggleSidebarFilter() => await _js.InvokeVoidAsync("interop.toggleSidebarFilter");

        public async Task<string> MetaMaskConnect() => await _js.InvokeAsync<string>("interop.metaMaskConnect");

        public async Task<bool> MetaMaskSwitchToChain(string chainIdHex) => await _js.InvokeAsync<bool>("interop.metaMaskSwitchToChain", chainIdHex);

        /// <summary>
        /// The request is serialized to JSON for the script, and the reply is deserialized into
        /// MetamaskRpcResponseMessage, so either its result or its error object reaches C#.
        /// </summary>
        public async Task<MetamaskRpcResponseMessage> MetaMaskSubmit(MetamaskRpcRequestMessage request) =>
            await _js.InvokeAsync<MetamaskRpcResponseMessage>("interop.metaMaskSubmit", request);

        public async Task<bool> RabetIsUnlocked() => await _js.InvokeAsync<bool>("interop.rabetIsUnlocked");

        /// <summary>
        /// Each Stellar wallet pairs a connect call with a sign-and-submit call that takes
        /// transaction XDR; both return a string.
        /// </summary>
        public async Task<string> RabetConnect() => await _js.InvokeAsync<string>("interop.rabetConnect");

        public async Task<string> RabetSignAndSubmit(string xdr) => await _js.InvokeAsync<string>("interop.rabetSignAndSubmit", xdr);

        public async Task<string> FreighterConnect() => await _js.InvokeAsync<string>("interop.freighterConnect");

        public async Task<string> FreighterSignAndSubmit(string xdr) => await _js.InvokeAsync<string>("interop.freighterSignAndSubmit", xdr);

        public async Task<string> XBullConnect() => await _js.InvokeAsync<string>("interop.xBullConnect");

        public async Task<string> XBullSignAndSubmit(string xdr) => await _js.InvokeAsync<string>("interop.xBullSignAndSubmit", xdr);

        public async Task<string> WalletConnectStellarGetPublicKey() => await _js.InvokeAsync<string>("interop.walletConnectStellarGetPublicKey");

        public async Task<string> WalletConnectStellarSignAndSubmit(string xdr) => await _js.InvokeAsync<string>("interop.walletConnectStellarSignAndSubmit", xdr);
    }
}
