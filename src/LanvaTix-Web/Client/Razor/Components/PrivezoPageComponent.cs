/*
 * Base class for the pages. It injects the API client, localizer, navigation, toast and interop
 * processors, local storage and shared settings, and loads the active wallet from local storage on
 * initialization. Its helpers only forward calls: NavigateBack goes to the browser history,
 * NavigateToLogin to the navigation extension, and each toast method to ComponentsProc with a
 * fixed ToastType. A subclass that overrides OnInitializedAsync must call the base to get
 * ActiveWallet.
 */
using LanvaTix.Customer.Web.Client.Business.Processors;
using Blazored.LocalStorage;
using LanvaTix.Customer.Web.Client.Business.DataClients;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Client.Razor.Processors;
using LanvaTix.Customer.Web.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace LanvaTix.Customer.Web.Client.Razor.Components
{
    /// <summary>
    /// Base of every page: the services the pages use, the signed-in Stellar wallet and the toast shortcuts.
    /// </summary>
    public abstract class PrivezoPageComponent : ComponentBase
    {
        [Inject]
        public IDataClient ApiDataClient { get; set; } = default!;

        [Inject]
        public IStringLocalizer<App> Localizer { get; set; } = default!;

        [Inject]
        public NavigationManager NavManager { get; set; } = default!;

        [Inject]
        public IComponentsProcessor ComponentsProc { get; set; } = default!;

        [Inject]
        public IInteropProcessor InteropProcessor { get; set; } = default!;

        [Inject]
        public ILocalStorageService LocalStorage { get; set; } = default!;

        [Inject]
        public PersistentComponentState ApplicationState { get; set; } = default!;

        [Inject]
        public AppSettings AppSettings { get; set; } = default!;

        [Inject]
        private IJSRuntime JsRuntime { get; set; } = default!;

        /// <summary>
        /// Holds the subscription that ApplicationState returns when a page registers to persist
        /// state; disposing it ends that registration.
        /// </summary>
        protected PersistingComponentStateSubscription persistingSubscription;

        protected bool isFromPrerender;

        public bool IsSaving { get; set; }

        /// <summary>
        /// The Stellar wallet the user signed in with (local storage key StellActiveWallet), or the one chosen since.
        /// </summary>
        public WalletLogin? ActiveWallet { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Storage is read only while ActiveWallet is null, so a wallet set before
            // initialization is kept.
            ActiveWallet ??= await LocalStorage.GetItemAsync<WalletLogin?>("StellActiveWallet");
        }

        public async Task NavigateBack()
        {
            // history.back can leave the app when the previous entry belongs to another site;
            // AppSettings.NavigationCanNavigateBack tracks whether a page of ours came before.
            await JsRuntime.InvokeVoidAsync("history.back");
        }

        public Task NavigateToLogin()
        {
            NavManager.NavigateToLogin();
            return Task.CompletedTask;
        }

        public Task ShowInfoToast(string message) => ComponentsProc.ShowToast(ToastType.Info, message);

        public Task ShowSuccessToast(string message) => ComponentsProc.ShowToast(ToastType.Success, message);

        public Task ShowFailToast(string message) => ComponentsProc.ShowToast(ToastType.Error, message);
    }
}
