/*
 * Blazor page for a single NFT, written as direct RenderTreeBuilder calls. PullData loads the item
 * by Guid or by chain, contract and token. The model is carried from prerendering to the
 * interactive render through persisted component state, and PullActivity loads its history after
 * every parameter set. BuildRenderTree draws a breadcrumb and then either a loading placeholder or
 * RenderItem, which splits the item into header, details, tabs, activity and modals whose
 * references are captured as they render. Burning runs in two stages: BurnNft gets a burn
 * transaction from the server into burnHashResponse, then CompleteBurnNft has a wallet sign it and
 * records the burn, guarded by IsSaving and reporting progress through MintSteps.
 */
using Humanizer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Business.Processors;
using LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using LanvaTix.Customer.Web.Shared.Models.Create;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace LanvaTix.Customer.Web.Client.Pages.Detail
{
    /// <summary>
    /// Three routes reach the same component: the first two fill ChainId, ContractAddress and
    /// optionally TokenId, and the third fills only NftGuid. PullData checks NftGuid first, so the
    /// Guid route wins whenever it is set.
    /// </summary>
    [Route("/detail/nft/{ChainId}/{ContractAddress}/{TokenId}")]
    [Route("/detail/nft/{ChainId}/{ContractAddress}")]
    [Route("/detail/nft/{NftGuid}")]
    public class Nft : PrivezoPageComponent, IDisposable
    {
        /// <summary>
        /// Route value for lookup by Guid; when it is non-blank, PullData ignores the other three
        /// route parameters.
        /// </summary>
        [Parameter]
        public string NftGuid { get; set; }

        [Parameter]
        public string ChainId { get; set; }

        [Parameter]
        public string ContractAddress { get; set; }

        /// <summary>
        /// Optional last route segment. PullData writes its own default into this property when the
        /// route leaves it blank, so the value stays on the component until the router sets
        /// parameters again.
        /// </summary>
        [Parameter]
        public string TokenId { get; set; }

        public bool IsShowMoreDescription { get; set; } = false;

        /// <summary>
        /// Link target for the Edit entry in the ellipsis menu, rebuilt from Model.Guid after each
        /// successful load in PullData.
        /// </summary>
        public string EditUrl { get; set; }

        /// <summary>
        /// Filled by the component reference capture in RenderBurnModals; DoOnClickBuy skips the
        /// purchase while this is still null.
        /// </summary>
        public PrivezoNftCheckout ModalCheckout { get; set; }

        /// <summary>
        /// Set in OnParametersSetAsync whenever fresh content is in place, and read once in
        /// OnAfterRenderAsync so the lightbox and read-more scripts run against DOM elements that
        /// now exist.
        /// </summary>
        public bool IsNeedLightboxRefresh { get; set; }

        /// <summary>
        /// CSS icon class for the item's chain, used in the header tooltip, price blocks and
        /// listings table. Returns an empty string while Model is null or for any chain outside the
        /// four mapped cases, so the markup then carries only the base classes.
        /// </summary>
        public string CurrencyIcon
        {
            get
            {
                var icon = string.Empty;

                if (Model != null)
                {
                    switch (Model.Chain)
                    {
                        case Blockchain.Stellar:
                            icon = "icon-stellar";
                            break;
                        case Blockchain.Ethereum:
                            icon = "icon-eth";
                            break;
                        case Blockchain.Polygon:
                            icon = "icon-polygon";
                            break;
                        case Blockchain.Mintme:
                            icon = "icon-lata-minting";
                            break;
                        default:
                            break;
                    }
                }

                return icon;
            }
        }

        /// <summary>
        /// Extra class for the favorite button: "item-favorite--checked" only when a model is
        /// loaded and IsFavorited is true, otherwise empty, so RenderFavoriteButton can always
        /// append it.
        /// </summary>
        public string ItemFavCss
        {
            get
            {
                if (Model == null || !Model.IsFavorited)
                {
                    return string.Empty;
                }

                return "item-favorite--checked";
            }
        }

        /// <summary>
        /// The loaded item. Null before loading, after a failed or empty API response, and after an
        /// exception in PullData; BuildRenderTree draws the item only when this is non-null and
        /// IsLoading is false.
        /// </summary>
        public NftItemDetailModel Model { get; set; } = null;

        /// <summary>
        /// Activity rows for the item. Null means not yet loaded or the last load threw, and
        /// RenderActivity then draws nothing, just as it does for an empty list.
        /// </summary>
        public List<NftActivityModel> ModelActivity { get; set; } = null;

        /// <summary>
        /// True while PullData is waiting on the API; BuildRenderTree shows
        /// LoadingPlaceholderMarkup instead of the item during that time.
        /// </summary>
        public bool IsLoading { get; set; } = false;

        /// <summary>
        /// Set by AddComponentReferenceCapture in RenderContentModals, so it stays null until the
        /// item has rendered once with a model; the open and close handlers are only reachable from
        /// that rendered markup.
        /// </summary>
        public PrivezoModalBare ModalUnlockableContent { get; set; }

        public PrivezoModalBare ModalMetadata { get; set; }

        /// <summary>
        /// Captured in RenderBurnModals; OpenBurnConfirm opens it and BurnNft closes it before
        /// handing over to CompleteBurnNft.
        /// </summary>
        public PrivezoModalBare ModalBurnConfirm { get; set; }

        /// <summary>
        /// Number of copies the user asked to burn, two-way bound to the numeric box in
        /// RenderBurnConfirmBody. OpenBurnConfirm resets it to null, and both burn methods reject a
        /// null value before doing anything else.
        /// </summary>
        public int? CountToBurn { get; set; }

        /// <summary>
        /// Wallet picker opened by CompleteBurnNft for a Stellar burn with no ActiveWallet; its
        /// OnWalletChosen callback is WalletChosen, which restarts the burn.
        /// </summary>
        public PrivezoWalletChooser ModalWalletChooser { get; set; }

        /// <summary>
        /// Step flags for the burn progress modal. CompleteBurnNft replaces it with a new instance
        /// at the start of each attempt, so every flag starts false, and RenderBurnProgressBody
        /// reads its Css properties on each render.
        /// </summary>
        public MintSteps MintSteps { get; set; } = new MintSteps();

        /// <summary>
        /// The "Burning Your NFT" progress modal. CompleteBurnNft opens it, and every exit path
        /// that ends the burn early or after success closes it.
        /// </summary>
        public PrivezoModalBare ModalCompleteListing { get; set; }

        /// <summary>
        /// Listing last sent to the checkout component: either the row the user picked in the
        /// listings table or, when none was given, the model's main listing.
        /// </summary>
        public string ListingGuid { get; set; }

        /// <summary>
        /// Poster or thumbnail used for video, PDF and zip media. It reads Model without a null
        /// check and is only called from RenderDetails, which runs only when Model is set. A
        /// non-blank MediaUrlPreview always wins; the category fallback is used only when it is
        /// blank.
        /// </summary>
        public string PosterUrl
        {
            get
            {
                string value = string.Empty;

                //handle thumbnail
                if (!string.IsNullOrWhiteSpace(Model.MediaUrlPreview))
                {
                    value = Model.MediaUrlPreview;
                }
                else
                {
                    // Fallback by category: Video gets an empty poster, Pdf and Zip share one
                    // image, and Audio and every unlisted category share the audio graphic. For
                    // example a Pdf item with no preview yields "/img/internal/pdficon.png".
                    switch (Model.Category)
                    {
                        case NftItemCategory.Audio:
                            value = "img/internal/audio/audio-beat-1.svg";
                            break;
                        case NftItemCategory.Video:
                            value = string.Empty;
                            break;
                        case NftItemCategory.Pdf:
                            value = "/img/internal/pdficon.png";
                            break;
                        case NftItemCategory.Zip:
                            value = "/img/internal/pdficon.png";
                            break;
                        default:
                            value = "img/internal/audio/audio-beat-1.svg";
                            break;
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Runs once per component instance, before the first OnParametersSetAsync. During
        /// prerendering nothing has been persisted yet, so PullData fetches the item; the later
        /// interactive instance finds the model under "datamodel" and skips that fetch.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The subscription makes PersistModel run when the prerendered state is saved; the
            // returned handle is disposed in Dispose so a discarded component is not asked to
            // persist.
            persistingSubscription = ApplicationState.RegisterOnPersisting(PersistModel);

            // TryTakeFromJson removes the entry as it reads it, so this branch can only succeed on
            // the first initialization after a prerender.
            if (!ApplicationState.TryTakeFromJson<NftItemDetailModel>("datamodel", out var value))
            {
                await PullData();
            }
            else
            {
                //we need to indicate to the next AfterRender that we need to initialize lightbox.
                //note: you cannot run InitLightbox on Prerender mode as the file does not exist on the server yet.
                Model = value;
                isFromPrerender = true;
            }

            // The base call runs after the model is set, so anything it does already sees the
            // loaded item.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Saves the current Model, which may be null after a failed load, under the same key
        /// OnInitializedAsync reads; the work is synchronous, so a completed task is returned.
        /// </summary>
        Task PersistModel()
        {
            ApplicationState.PersistAsJson("datamodel", Model);
            return Task.CompletedTask;
        }

        /// <summary>
        /// JS interop is only done here, after the DOM is updated, because the lightbox links and
        /// read-more blocks are created by the render that just finished.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (IsNeedLightboxRefresh)
            {
                await InteropProcessor.LightBoxRefresh();
                // The flag is cleared right after the lightbox refresh succeeds, so later renders
                // do not rescan; if LightBoxRefresh throws, the flag stays true and the next
                // render retries it.
                IsNeedLightboxRefresh = false;
                //we need to reinit read more here since content has changed
                await InteropProcessor.InitReadMore();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Runs after OnInitializedAsync and again whenever route parameters change, for example
        /// when navigating from one NFT to another that uses the same component instance.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            //we would only skip the first time on rendering, because the data has been set already on the OnInit's Prerender state.
            if (isFromPrerender)
            {
                // Clears the prerender flag so that any later parameter set falls into the
                // fetching branch.
                isFromPrerender = !isFromPrerender;
                IsNeedLightboxRefresh = true;
            }
            else
            {
                // On a first load without persisted state, OnInitializedAsync has already called
                // PullData, so this call loads the item again; on later route changes it is the
                // only load.
                await PullData();
                IsNeedLightboxRefresh = true;
            }

            // Activity is reloaded on every parameter set, whichever branch ran, and it uses the
            // Guid of the model that is now loaded.
            await PullActivity();

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// Loads the activity table for the current Model.Guid. If Model is null, reading
        /// Model.Guid throws; the catch turns that and any API failure into a null list, which
        /// hides the activity section.
        /// </summary>
        private async Task PullActivity()
        {
            try
            {
                // While nothing has loaded yet, it renders once first so the item appears without
                // waiting on the activity request.
                if (ModelActivity == null)
                {
                    StateHasChanged();
                }

                var url = $"api/nftitems/activity/{Model.Guid}";
                ModelActivity = await ApiDataClient.Get<List<NftActivityModel>>(url);
                // Explicit re-render, because this method is also awaited from MakeOffer and from
                // lifecycle methods whose own render would come later.
                StateHasChanged();
            }
            catch (Exception)
            {
                ModelActivity = null;
            }
        }

        /// <summary>
        /// Fetches the item detail, toggling IsLoading around the request so BuildRenderTree shows
        /// the placeholder meanwhile. It is called from the lifecycle methods, the refresh button,
        /// DoSuccess and after a partial burn, and each call replaces Model completely.
        /// </summary>
        private async Task PullData()
        {
            try
            {
                IsLoading = true;
                // Forces the placeholder to show before the awaited request; without it the old
                // item would stay on screen until the response arrived.
                StateHasChanged();

                string url;
                // Guid route, for example NftGuid "abc" gives "api/nftitems/detail?id=abc".
                if (!string.IsNullOrWhiteSpace(NftGuid))
                {
                    url = $"api/nftitems/detail?id={NftGuid}";
                }
                else
                {
                    //default tokenid to 0 to pull from db for tokenid = 0
                    if (string.IsNullOrWhiteSpace(TokenId))
                    {
                        TokenId = "0|0";
                    }

                    // Chain route, for example ChainId "137", ContractAddress "0xC0" and TokenId
                    // "5" give "api/nftitems/detail/137/0xC0/5". A route without a token uses the
                    // value assigned just above in the last segment.
                    url = $"api/nftitems/detail/{ChainId}/{ContractAddress}/{TokenId}";
                }

                // A null response is treated as not found, and an exception lands in the catch
                // below.
                Model = await ApiDataClient.Get<NftItemDetailModel>(url);

                // On this path IsLoading stays true, so the placeholder remains visible while the
                // router moves to /explore.
                if (Model == null)
                {
                    await ComponentsProc.ShowToast(ToastType.Error, "NFT not found");
                    NavManager.NavigateTo("/explore");
                    return;
                }

                // EditUrl is only refreshed on success, so after a failure it keeps the previous
                // item's link, but the menu that uses it is not drawn without a model.
                EditUrl = $"/edit/nft/{Model.Guid}";

                IsLoading = false;
                StateHasChanged();
            }
            catch (Exception)
            {
                // No StateHasChanged here: the lifecycle method or event callback that awaited
                // PullData re-renders once it finishes, and with a null Model only the breadcrumb
                // is drawn.
                Model = null;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Toggles the favorite through the API; the same endpoint is posted for both adding and
        /// removing. The local flag and count change only after a successful result, so a failed or
        /// thrown call leaves the display as it was.
        /// </summary>
        private async Task AddFavorite()
        {
            if (Model != null)
            {
                try
                {
                    var url = $"api/nftitems/addfav?id={Model.Guid}";

                    var result = await ApiDataClient.Post<ActionResultModel>(url);
                    if (result != null && result.IsSuccess)
                    {
                        // Both branches flip IsFavorited and move the count by one in step with
                        // it. For example, 10 favorites and not favorited becomes favorited with
                        // 11, and a second successful click returns to 10.
                        if (Model.IsFavorited)
                        {
                            Model.IsFavorited = !Model.IsFavorited;
                            Model.Favorites--;
                        }
                        else
                        {
                            Model.IsFavorited = !Model.IsFavorited;
                            Model.Favorites++;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        private Task Vote()
        {
            return null;
        }

        private async Task CloseModalUnlockableContent()
        {
            await ModalUnlockableContent.CloseModal();
        }

        /// <summary>
        /// These four handlers only open or close the captured modals; their contents come from
        /// RenderContentModals, which reads Model during each render.
        /// </summary>
        private async Task ShowUnlockableContent()
        {
            await ModalUnlockableContent.OpenModal();
        }

        private async Task ShowMetadata()
        {
            await ModalMetadata.OpenModal();
        }

        private async Task CloseModalMetadata()
        {
            await ModalMetadata.CloseModal();
        }

        /// <summary>
        /// First stage of a burn, called by the confirm modal's Burn button. It validates the
        /// quantity, asks the server for a burn transaction unless the item uses lata minting, and
        /// on success closes the confirm modal and hands over to CompleteBurnNft, which performs
        /// the wallet signature and records the burn.
        /// </summary>
        private async Task BurnNft()
        {
            // Rejects an empty box and values below one before anything else; zero can still be
            // typed, because the numeric box allows a minimum of 0.
            if (CountToBurn == null || CountToBurn < 1)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "Select a quantity to burn");
                return;
            }

            // Upper bound from the model. For example, with CanBurnQuantity 3 and CountToBurn 4
            // the toast reads "You can burn a maximum of 3 tokens", pluralized by Humanizer's
            // ToQuantity.
            if (CountToBurn > Model.CanBurnQuantity)
            {
                await ComponentsProc.ShowToast(ToastType.Error, $"You can burn a maximum of {"tokens".ToQuantity(Model.CanBurnQuantity)}");
                return;
            }

            // IsSaving keeps a second click from starting another request while one is in flight;
            // a click during that time does nothing at all.
            if (!IsSaving)
            {
                IsSaving = true;

                try
                {
                    // Checked inside the try so that the finally block still clears IsSaving on
                    // this early return.
                    if (!Model.IsCanBurnNft)
                    {
                        await ComponentsProc.ShowToast(ToastType.Error, "You cannot burn this NFT");
                        return;
                    }

                    // Items with lata minting need no signed transaction, so no server request is
                    // made and burnHashResponse keeps whatever an earlier attempt left; the lata
                    // path never reads it.
                    if (!Model.IsLataMinting)
                    {
                        var url = $"api/nftitems/burnrequest/{Model.Guid}/{CountToBurn}";

                        // Stored in a field rather than a local because CompleteBurnNft, and a
                        // later restart of it through WalletChosen, read its ChainId,
                        // FromWalletAddress and TransactionHash.
                        burnHashResponse = await ApiDataClient.Post<BurnRequestClientModel>(url);
                    }


                    if ((burnHashResponse != null && burnHashResponse.IsSuccess) || Model.IsLataMinting)
                    {
                        // IsSaving must be cleared before the call because CompleteBurnNft does
                        // all of its work only when IsSaving is false; leaving it set would make
                        // the second stage return without burning.
                        IsSaving = false;
                        await ModalBurnConfirm.CloseModal();
                        await CompleteBurnNft();
                    }
                    else
                    {
                        // A null response or one with IsSuccess false ends here; the confirm modal
                        // stays open so the user can change the quantity or cancel.
                        await ShowBurnError();
                    }

                    return;
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    // Runs after CompleteBurnNft returns as well, whose own finally has already
                    // cleared the flag, so this only matters for the early returns and the
                    // exception path.
                    IsSaving = false;
                }
            }
        }

        /// <summary>
        /// Server-prepared burn request from the last BurnNft call, shared with CompleteBurnNft;
        /// only the non-lata branches of CompleteBurnNft read it.
        /// </summary>
        BurnRequestClientModel burnHashResponse;

        /// <summary>
        /// Second stage of a burn: it opens the progress modal, has the active wallet sign and
        /// submit the server-prepared transaction where the chain needs one, then posts the burn to
        /// the API and reloads or leaves the page. It is reached from BurnNft and, for Stellar
        /// items without a chosen wallet, again from WalletChosen after the picker closes.
        /// </summary>
        private async Task CompleteBurnNft()
        {
            // This entry check only rejects null and negative counts; BurnNft has already enforced
            // the range on the normal path.
            if (CountToBurn == null || CountToBurn < 0)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "Select a number to burn");
                return;
            }

            if (!Model.IsCanBurnNft)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "You cannot burn this NFT");
                return;
            }

            try
            {
                // The whole flow sits inside this guard, so a call that arrives while IsSaving is
                // true returns silently; the finally below clears the flag on every exit,
                // including the early returns.
                if (!IsSaving)
                {
                    IsSaving = true;

                    if (!Model.IsLataMinting)
                    {
                        // A Stellar burn needs to know which wallet to use. The method closes the
                        // progress modal, opens the picker and returns; finally clears IsSaving so
                        // that WalletChosen can re-enter with ActiveWallet set.
                        if (ActiveWallet == null && Model.Chain == Blockchain.Stellar)
                        {
                            await ModalCompleteListing.CloseModal();
                            await ModalWalletChooser.Open();
                            return;
                        }
                    }

                    // The progress modal reference is captured on render; until then nothing
                    // happens and the method just returns.
                    if (ModalCompleteListing != null)
                    {
                        await ModalCompleteListing.OpenModal();
                        // A new MintSteps resets every step flag, so a retry does not show
                        // checkmarks from the previous attempt.
                        MintSteps = new MintSteps();

                        var isWalletError = false;
                        var isWalletReject = false;
                        var transactionHash = string.Empty;

                        // Lata-minting items skip the wallet step entirely and go straight to
                        // saving; RenderBurnProgressBody hides the wallet step for them in the
                        // same way.
                        if (!Model.IsLataMinting)
                        {
                            MintSteps.IsWaitingOnWalletConfirmation = true;
                            StateHasChanged();

                            // Chooses the signing path by chain. Ethereum and Polygon share one
                            // EVM path; Stellar picks among four wallet types; chains other than
                            // these three return before the save step.
                            switch (Model.Chain)
                            {
                                case Blockchain.Ethereum:
                                case Blockchain.Polygon:

                                    // The EVM path only supports the wallet stored under
                                    // "EthActiveWallet" in local storage when it equals
                                    // WalletLogin.MetaMask; any other stored value marks a wallet
                                    // error, which leads to ShowBurnError below.
                                    if (await LocalStorage.GetItemAsync<WalletLogin>("EthActiveWallet") == WalletLogin.MetaMask)
                                    {
                                        //Check if wallet is unlocked and has an account
                                        var mmAccount = await InteropProcessor.MetaMaskConnect();

                                        //Switch Chain
                                        if (!await InteropProcessor.MetaMaskSwitchToChain(burnHashResponse.ChainId))
                                        {
                                            await ShowChainError();
                                            return;
                                        }

                                        // EVM addresses are hexadecimal and may arrive in mixed
                                        // checksum case, so they are compared ignoring case. The
                                        // connected account must match the address the server
                                        // built the transaction for, or the user is told which
                                        // account to switch to.
                                        if (!burnHashResponse.FromWalletAddress.Equals(mmAccount, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            await ShowAddressMismatch(burnHashResponse.FromWalletAddress);
                                            return;
                                        }

                                        //Sign and Submit Transaction 
                                        var metamaskProgramMethod = "eth_sendTransaction";

                                        // A single transaction object: the server's
                                        // TransactionHash goes in the data field as the call
                                        // payload, sent from the owner's address to the NFT's
                                        // contract.
                                        var metamaskInput = new List<EthereumDataInputParam>()
                                        {
                                            new EthereumDataInputParam()
                                            {
                                                Data = burnHashResponse.TransactionHash,
                                                From = burnHashResponse.FromWalletAddress,
                                                To = Model.ContractAddress
                                            }
                                        };

                                        // The request is sent through JS interop with the
                                        // eth_sendTransaction method and the owner's address; the
                                        // wallet signs and broadcasts it, and the outcome comes
                                        // back as either a result or an error object.
                                        var metamaskResult = await InteropProcessor.MetaMaskSubmit(new MetamaskRpcRequestMessage(null, metamaskProgramMethod, burnHashResponse.FromWalletAddress,
                                            metamaskInput.ToArray()));

                                        if (!metamaskResult.HasError)
                                        {
                                            var metamaskResultHash = metamaskResult.Result.ToString();
                                        }
                                        else
                                        {
                                            // Any wallet error stops the save step; the nested
                                            // check below additionally marks a rejection so the
                                            // user sees the rejection toast instead of the generic
                                            // error.
                                            isWalletError = true;

                                            //https://eips.ethereum.org/EIPS/eip-1193#provider-errors
                                            //user rejected request
                                            if (metamaskResult.Error.Code == 4001)
                                            {
                                                isWalletReject = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isWalletError = true;
                                    }

                                    break;

                                // The Stellar branches are separate if statements matched against
                                // ActiveWallet, which holds one value, so at most one of them
                                // runs. Each connects first, then signs and submits
                                // burnHashResponse.TransactionHash, and a blank result is taken as
                                // a rejection.
                                case Blockchain.Stellar:
                                    if (ActiveWallet == WalletLogin.Rabet)
                                    {
                                        // Only the WalletLogin.Rabet path checks for a locked
                                        // wallet first; a locked wallet ends the attempt with a
                                        // toast and the progress modal stays open.
                                        var isUnlocked = await InteropProcessor.RabetIsUnlocked();
                                        if (!isUnlocked)
                                        {
                                            await ComponentsProc.ShowToast(ToastType.Error, "Your Rabet is locked. Unlock Rabet extension and try await.");
                                            return;
                                        }

                                        // A blank address from the connect call means the wallet
                                        // could not be read, and the attempt ends before anything
                                        // is signed.
                                        var rabetWalletAddress = await InteropProcessor.RabetConnect();
                                        if (string.IsNullOrWhiteSpace(rabetWalletAddress))
                                        {
                                            await ComponentsProc.ShowToast(ToastType.Error, "Unable to read wallet");
                                            return;
                                        }

                                        // The returned value is only tested for blankness here; it
                                        // is not sent to the burn endpoint below.
                                        transactionHash = await InteropProcessor.RabetSignAndSubmit(burnHashResponse.TransactionHash);
                                        if (string.IsNullOrWhiteSpace(transactionHash))
                                        {
                                            isWalletReject = true;
                                        }
                                    }

                                    // Same connect, sign and blank-means-rejected pattern as the
                                    // WalletLogin.Rabet branch, using the WalletLogin.Freighter
                                    // interop calls and without the lock check.
                                    if (ActiveWallet == WalletLogin.Freighter)
                                    {
                                        var freighterWalletAddress = await InteropProcessor.FreighterConnect();
                                        if (string.IsNullOrWhiteSpace(freighterWalletAddress))
                                        {
                                            await ComponentsProc.ShowToast(ToastType.Error, "Unable to read wallet");
                                            return;
                                        }

                                        transactionHash = await InteropProcessor.FreighterSignAndSubmit(burnHashResponse.TransactionHash);
                                        if (string.IsNullOrWhiteSpace(transactionHash))
                                        {
                                            isWalletReject = true;
                                        }
                                    }

                                    // Same pattern through the WalletLogin.XBull interop calls.
                                    if (ActiveWallet == WalletLogin.XBull)
                                    {
                                        var xbullWalletAddress = await InteropProcessor.XBullConnect();
                                        if (string.IsNullOrWhiteSpace(xbullWalletAddress))
                                        {
                                            await ComponentsProc.ShowToast(ToastType.Error, "Unable to read wallet");
                                            return;
                                        }

                                        transactionHash = await InteropProcessor.XBullSignAndSubmit(burnHashResponse.TransactionHash);
                                        if (string.IsNullOrWhiteSpace(transactionHash))
                                        {
                                            isWalletReject = true;
                                        }
                                    }

                                    // Same pattern through WalletConnect's Stellar calls; here the
                                    // public key stands in for the connected address.
                                    if (ActiveWallet == WalletLogin.WalletConnect)
                                    {
                                        var stellarWalletAddress = await InteropProcessor.WalletConnectStellarGetPublicKey();
                                        if (string.IsNullOrWhiteSpace(stellarWalletAddress))
                                        {
                                            await ComponentsProc.ShowToast(ToastType.Error, "Unable to read wallet");
                                            return;
                                        }

                                        //Sign and Submit Transaction
                                        transactionHash = await InteropProcessor.WalletConnectStellarSignAndSubmit(burnHashResponse.TransactionHash);
                                        if (string.IsNullOrWhiteSpace(transactionHash))
                                        {
                                            isWalletReject = true;
                                        }
                                    }

                                    break;

                                // Returning leaves the save step undone; the finally still clears
                                // IsSaving.
                                default:
                                    return;
                            }

                            // Marks the wallet step finished even when it ended in error or
                            // rejection; the flags below decide what happens next.
                            MintSteps.IsWaitingOnWalletConfirmationDone = true;
                            StateHasChanged();
                        }

                        // The saving step is shown as active before the outcome is known, in both
                        // the success and the failure paths.
                        MintSteps.IsSavingData = true;
                        StateHasChanged();
                        // The burn is recorded on the server only when the wallet step neither
                        // failed nor was rejected; lata-minting items always reach this point with
                        // both flags false.
                        if (!isWalletError && !isWalletReject)
                        {
                            MintSteps.IsCompletingMint = true;
                            StateHasChanged();

                            // The same Guid and count that BurnNft sent with the burn request, for
                            // example "api/nftitems/burn/{guid}/2" for two copies.
                            var url = $"api/nftitems/burn/{Model.Guid}/{CountToBurn}";

                            var burnResult = await ApiDataClient.Post<NftSaveResultModel>(url);
                            if (burnResult != null && burnResult.IsSuccess)
                            {
                                MintSteps.IsCompletingMintDone = true;

                                await ComponentsProc.ShowToast(ToastType.Success, "Your tokens have been burned");
                                await ModalCompleteListing.CloseModal();

                                // When the burned count equals the remaining availability, the
                                // page leaves for /explore. For example, with NumberAvailable 5,
                                // burning 5 navigates away, while burning 2 reloads the item so
                                // the new counts show.
                                if (Model.NumberAvailable == CountToBurn)
                                {
                                    NavManager.NavigateTo("/explore");
                                }
                                else
                                {
                                    // Returns straight after the reload, so IsSavingDataDone is
                                    // not set; the progress modal was already closed above.
                                    await PullData();
                                    return;
                                }
                            }
                            else
                            {
                                await ShowBurnError();
                            }
                        }
                        else
                        {
                            // A rejection is reported and the modal closed, while other wallet
                            // errors leave the modal open and show the generic warning.
                            if (isWalletReject)
                            {
                                ComponentsProc.ShowToast(ToastType.Error, "You rejected the transaction. Terminating burn.");
                                await ModalCompleteListing.CloseModal();
                            }
                            else
                            {
                                await ShowBurnError();
                            }
                        }

                        // Reached after the navigation case, a failed save or a wallet failure,
                        // and marks the saving step finished for the next render of the modal.
                        MintSteps.IsSavingDataDone = true;
                        StateHasChanged();
                    }
                }

                return;
            }
            catch (Exception)
            {
                // Any exception in the flow, including from the wallet interop calls, shows the
                // generic warning and closes the progress modal.
                await ShowBurnError();
                await ModalCompleteListing.CloseModal();
                return;
            }
            finally
            {
                IsSaving = false;
            }
        }

        /// <summary>
        /// Used when the wallet would not switch chains: it warns the user and closes the progress
        /// modal so the burn can be started again.
        /// </summary>
        private async Task ShowChainError()
        {
            ComponentsProc.ShowToast(ToastType.Warning, "Ensure that you switch chains in your wallet before retrying");
            await ModalCompleteListing.CloseModal();
        }

        /// <summary>
        /// Shared warning for failed burn requests, failed saves and exceptions; it does not close
        /// any modal, so each caller decides whether to close one.
        /// </summary>
        private async Task ShowBurnError()
        {
            ComponentsProc.ShowToast(ToastType.Warning, "An error occured during burning. Please try again.");
        }

        private async Task CloseBurnConfirm()
        {
            await ModalBurnConfirm.CloseModal();
        }

        /// <summary>
        /// Clearing CountToBurn first makes the numeric box open empty, so a fresh quantity has to
        /// be entered on each attempt.
        /// </summary>
        private async Task OpenBurnConfirm()
        {
            CountToBurn = null;
            await ModalBurnConfirm.OpenModal();
        }

        /// <summary>
        /// Callback from the wallet picker: it stores the choice in ActiveWallet, closes the picker
        /// and restarts CompleteBurnNft, which now passes the Stellar wallet check and reuses
        /// burnHashResponse from the earlier BurnNft call.
        /// </summary>
        private async Task WalletChosen(WalletLogin arg)
        {
            ActiveWallet = arg;

            await ModalWalletChooser.Close();

            await CompleteBurnNft();
        }

        /// <summary>
        /// Parameterless overload for the Buy Now button; passing an empty string makes the other
        /// overload fall back to the model's main listing.
        /// </summary>
        private async Task DoOnClickBuy()
        {
            await DoOnClickBuy(string.Empty);
        }

        private async Task DoOnClickBuy(string listingGuid)
        {
            if (ModalCheckout != null)
            {
                // For example, a row's Buy button passes that row's ListingGuid, while Buy Now
                // passes an empty string and so uses Model.ListingDetail.Guid.
                ListingGuid = string.IsNullOrWhiteSpace(listingGuid) ? Model.ListingDetail.Guid : listingGuid;
                // The second argument tells the checkout whether the item is on the Mintme chain.
                await ModalCheckout.Trigger(ListingGuid, Model.Chain == Blockchain.Mintme);
            }
        }

        /// <summary>
        /// Checkout success callback: it reloads the item so ownership, availability and buttons
        /// reflect the purchase.
        /// </summary>
        private async Task DoSuccess()
        {
            await PullData();
        }

        /// <summary>
        /// Tells the user which account to switch to, shortened for display, and closes the
        /// progress modal so the burn can be restarted.
        /// </summary>
        private async Task ShowAddressMismatch(string fromWalletAddress)
        {
            await ComponentsProc.ShowToast(ToastType.Error, $"Switch active wallet account to {StringProcessor.ShortenWalletAddress(fromWalletAddress)}");
            await ModalCompleteListing.CloseModal();
        }

        /// <summary>
        /// Explicit interface implementation; disposing the subscription stops PersistModel from
        /// being called for this instance.
        /// </summary>
        void IDisposable.Dispose()
        {
            persistingSubscription.Dispose();
        }

        /// <summary>
        /// Top-level render. Every frame has a fixed sequence number, and the numbers rise through
        /// the file, with each helper method using its own range. The diff matches frames between
        /// renders by these numbers, so new calls need their own unused, constant numbers rather
        /// than computed ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderPageTitle);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n");
            builder.OpenComponent<HeadContent>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderHeadContent);
            builder.CloseComponent();
            builder.AddMarkupContent(50, "\n\n");
            // PageClassComponent is given an empty CssClass, so this page adds no extra page-level
            // class.
            builder.OpenComponent<PageClassComponent>(51);
            builder.AddAttribute(52, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(53, "\n");

            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "page page-inner page--node-items");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "main");

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "container");
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "row");
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "col-12");
            builder.OpenElement(64, "ol");
            builder.AddAttribute(65, "class", "breadcrumb breadcrumb--v2");
            builder.OpenElement(66, "li");
            builder.AddAttribute(67, "class", "breadcrumb-item active");
            // With back navigation enabled the breadcrumb becomes a button calling NavigateBack;
            // otherwise it is a plain link to /explore.
            if (AppSettings.NavigationCanNavigateBack)
            {
                builder.OpenElement(68, "button");
                builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateBack));
                builder.AddMarkupContent(70, "<i class=\"icon icon-left-arrow\"></i>Go Back");
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(71, "<a href=\"/explore\"><i class=\"icon icon-left-arrow\"></i>Go Back</a>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Three outcomes: the placeholder while loading, the full item when a model exists,
            // and only the breadcrumb when loading has finished without a model.
            if (IsLoading)
            {
                builder.AddMarkupContent(72, LoadingPlaceholderMarkup);
            }
            else if (Model != null)
            {
                RenderItem(builder);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Static skeleton shaped like the real item (toolbar, media, title, involvement list,
        /// description, prices and buttons) shown while PullData waits. It is emitted as one markup
        /// frame, so it is not diffed piece by piece.
        /// </summary>
        private const string LoadingPlaceholderMarkup = "<section class=\"item-node-body privezo-placeholder\"><div class=\"container\"><div class=\"row item-node--header space\"><div class=\"col-12 col-md-8 col-xl-6 col-xxl-5\"><ul class=\"toolbar-wrapper toolbar--summary list-unstyled\"><li class=\"single-list-item\"><button type=\"button\" class=\"item-favorite\"><i class=\"list-item-icon icon placeholder-solid\"></i>\n                                        <span class=\"placeholder-glow placeholder-xs text\"></span></button></li>\n                        <li class=\"single-list-item\"><i class=\"list-item-icon icon placeholder-solid\"></i>\n                            <span class=\"placeholder-glow placeholder-xs text\"></span></li>\n                        <li class=\"single-list-item\"><i class=\"list-item-icon icon placeholder-solid\"></i></li>\n                        <li class=\"single-list-item single-list-item--text\"><span class=\"text placeholder-glow d-block col-12\"></span></li>\n                        <li class=\"single-list-item\"><i class=\"list-item-icon icon placeholder-solid\"></i></li></ul></div>\n                \n                <div class=\"col-12 col-md-4 col-xl-3 text-xl-end\"><ul class=\"toolbar-wrapper toolbar--action list-unstyled\"><li class=\"single-list-item\"><button type=\"button\"><i class=\"list-item-icon icon placeholder-glow\"></i></button></li>\n                        <li class=\"single-list-item\"><button type=\"button\"><i class=\"list-item-icon icon placeholder-glow\"></i></button></li>\n                        <li class=\"single-list-item\"><a href=\"#\" target=\"_blank\"><i class=\"list-item-icon icon placeholder-glow\"></i></a></li>\n                        <li class=\"single-list-item\"><div class=\"dropdown dropdown--default\"><a href=\"#\"><i class=\"list-item-icon icon placeholder-glow\"></i></a></div></li></ul></div></div>\n            \n            <div class=\"row item-node--details space\"><div class=\"col-12 col-lg-5 col-xl-5 mb-3 mb-lg-0\"><a class=\"image-wrapper lightbox-wrapper placeholder-glow w-100 h-100 rounded--10\"></a></div>\n                <div class=\"col-12 col-lg-7 col-xl-7 col-xxl-6\"><h1 class=\"item-title placeholder-glow mb-2\"></h1>\n                    <div class=\"availability-count placeholder-glow col-3\"></div>\n                    <ul class=\"item-involvement list-unstyled\"><li class=\"single-list-item collection\"><div class=\"item-wrapper\"><a class=\"avatar-wrapper\" href=\"#\"><div class=\"avatar placeholder-glow\"></div></a>\n                                <div class=\"text\"><div class=\"title placeholder-glow\"></div>\n                                    <div class=\"text-link hover--text placeholder-glow\" href=\"#\"></div></div></div></li>\n                        <li class=\"single-list-item creator\"><div class=\"item-wrapper\"><a class=\"avatar-wrapper\" href=\"#\"><div class=\"avatar placeholder-glow\"></div></a>\n                                <div class=\"text\"><div class=\"title placeholder-glow\"></div>\n                                    <div class=\"text-link hover--text placeholder-glow\" href=\"#\"></div></div></div></li>\n                        <li class=\"single-list-item owner\"><div class=\"item-wrapper\"><a class=\"avatar-wrapper\" href=\"#\"><div class=\"avatar placeholder-glow\"></div></a>\n                                <div class=\"text\"><div class=\"title placeholder-glow\"></div>\n                                    <div class=\"text-link hover--text placeholder-glow\" href=\"#\"></div></div></div></li></ul>\n                    \n                    <div class=\"item-description\"><p class=\"placeholder-glow placeholder-xs my-2\"></p>\n                        <p class=\"placeholder-glow placeholder-xs my-2 col-10\"></p>\n                        <p class=\"placeholder-glow placeholder-xs my-2 col-11\"></p>\n                        <p class=\"placeholder-glow placeholder-xs my-2 col-9\"></p>\n                        <p class=\"placeholder-glow placeholder-xs my-2 col-5\"></p></div>\n                    \n                    <ul class=\"item-prices list-unstyled\"><li class=\"single-list-item item-price\"><div><div class=\"title placeholder-glow col-7\"></div>\n                                <div class=\"item-price-wrapper\"><div class=\"price-blockchain prices\"><i class=\"icon placeholder-solid\"></i>\n                                        <div class=\"price placeholder-glow\"></div></div>\n                                    <div class=\"price-secondary col-12\"><div class=\"price price-usd placeholder-glow\"></div>\n                                        <div class=\"price price-privezo placeholder-glow\"></div></div></div></div></li>\n                        \n                        <li class=\"single-list-item item-price item-reserve-price\"><div><div class=\"title placeholder-glow col-7\"></div>\n                                <div class=\"item-price-wrapper\"><div class=\"price-blockchain prices\"><i class=\"icon placeholder-solid\"></i>\n                                        <div class=\"price placeholder-glow\"></div></div>\n                                    <div class=\"price-secondary col-12\"><div class=\"price price-usd placeholder-glow\"></div>\n                                        <div class=\"price price-privezo placeholder-glow\"></div></div></div></div></li></ul>\n                    <div class=\"button-group\"><button type=\"button\" class=\"btn placeholder-glow col-3\"></button>\n                        <button type=\"button\" class=\"btn placeholder-glow col-3\"></button></div></div></div></div></section>";

        /// <summary>
        /// Builds the browser title from four parts. For example, a model named "Sunset" gives "NFT
        /// - Sunset | " followed by the localized PageTitle text; with no model the middle part is
        /// empty.
        /// </summary>
        private void RenderPageTitle(RenderTreeBuilder title)
        {
            title.AddContent(2, "NFT ");
            title.AddContent(3, Model != null ? $"- {Model.Name}" : string.Empty);
            title.AddContent(4, " | ");
            title.AddContent(5, Localizer["PageTitle"]);
        }

        /// <summary>
        /// Meta, Open Graph, Twitter and itemprop tags for the item, emitted only when a model
        /// exists. Because PullData runs during prerendering, the server-rendered HTML already
        /// carries these tags.
        /// </summary>
        private void RenderHeadContent(RenderTreeBuilder head)
        {
            if (Model != null)
            {
                head.OpenElement(9, "meta");
                head.AddAttribute(10, "name", "description");
                head.AddAttribute(11, "content", Model.Description);
                head.CloseElement();
                head.OpenElement(12, "meta");
                head.AddAttribute(13, "property", "og:title");
                head.AddAttribute(14, "content", $"Privezo Market | {Model.Name}");
                head.CloseElement();
                head.AddMarkupContent(15, "\n        ");
                head.OpenElement(16, "meta");
                head.AddAttribute(17, "property", "og:description");
                head.AddAttribute(18, "content", Model.DescriptionSocial);
                head.CloseElement();
                head.AddMarkupContent(19, "\n        <meta property=\"og:type\" content=\"article\">\n        ");
                head.OpenElement(20, "meta");
                head.AddAttribute(21, "property", "og:image");
                head.AddAttribute(22, "content", Model.MediaUrl);
                head.CloseElement();
                head.AddMarkupContent(23, "\n        ");
                head.OpenElement(24, "meta");
                head.AddAttribute(25, "property", "og:image:alt");
                head.AddAttribute(26, "content", Model.AltText);
                head.CloseElement();
                head.AddMarkupContent(27, "\n        <meta property=\"og:site_name\" content=\"Privezo NFT Marketplace\">\n        ");
                head.OpenElement(28, "meta");
                head.AddAttribute(29, "property", "og:url");
                // og:url is the current address from NavManager, so it matches whichever route
                // form was used to reach the page.
                head.AddAttribute(30, "content", NavManager.Uri);
                head.CloseElement();
                head.AddMarkupContent(31, "<meta name=\"twitter:card\" content=\"summary_large_image\">\n        ");
                head.OpenElement(32, "meta");
                head.AddAttribute(33, "name", "twitter:site");
                // The value is a literal handle cast to MarkupString and written as the content
                // attribute.
                head.AddAttribute(34, "content", (MarkupString)"@privezo_market");
                head.CloseElement();
                head.AddMarkupContent(35, "\n        ");
                head.OpenElement(36, "meta");
                head.AddAttribute(37, "name", "twitter:image:alt");
                head.AddAttribute(38, "content", Model.AltText);
                head.CloseElement();
                head.OpenElement(39, "meta");
                head.AddAttribute(40, "itemprop", "name");
                head.AddAttribute(41, "content", $"Privezo Market | {Model.Name}");
                head.CloseElement();
                head.AddMarkupContent(42, "\n        ");
                head.OpenElement(43, "meta");
                head.AddAttribute(44, "itemprop", "description");
                head.AddAttribute(45, "content", Model.DescriptionSocial);
                head.CloseElement();
                head.AddMarkupContent(46, "\n        ");
                head.OpenElement(47, "meta");
                head.AddAttribute(48, "itemprop", "image");
                head.AddAttribute(49, "content", Model.MediaUrl);
                head.CloseElement();
            }
        }

        /// <summary>
        /// Draws the item once Model is set. Header, details, tabs, activity and the two content
        /// modals go inside the container; the burn-related components and the offer modal are
        /// placed after the section is closed.
        /// </summary>
        private void RenderItem(RenderTreeBuilder builder)
        {
            builder.OpenElement(73, "section");
            builder.AddAttribute(74, "class", "item-node-body");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "container");

            RenderHeader(builder);
            builder.AddMarkupContent(163, "\n        \n        ");
            RenderDetails(builder);
            builder.AddMarkupContent(383, "\n        \n        ");
            RenderTabs(builder);
            RenderActivity(builder);
            RenderContentModals(builder);

            builder.CloseElement();
            builder.CloseElement();

            // Rendering these components is what captures ModalBurnConfirm, ModalCompleteListing,
            // ModalWalletChooser and ModalCheckout, so the burn and buy handlers depend on
            // RenderItem having run at least once.
            RenderBurnModals(builder);
            RenderOfferModal(builder);
        }

        /// <summary>
        /// Offer amount bound to the input in RenderOfferModal; null when the box is empty or after
        /// a successful offer.
        /// </summary>
        public decimal? OfferAmount { get; set; }

        /// <summary>
        /// Submits an offer for the current item. Null, zero and negative amounts are rejected
        /// before any request; on success the box is cleared and the activity list reloaded so the
        /// new offer row can appear.
        /// </summary>
        private async Task MakeOffer()
        {
            if (OfferAmount == null || OfferAmount <= 0)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "Enter the amount of your offer");
                return;
            }

            // Posts an NftOfferModel whose Amount is the unwrapped decimal to
            // "api/nftitems/offer/{Guid}"; a null result or IsSuccess false shows the failure
            // toast.
            var result = await ApiDataClient.Post<NftOfferModel, ActionResultModel>($"api/nftitems/offer/{Model.Guid}", new NftOfferModel { Amount = OfferAmount.Value });
            if (result != null && result.IsSuccess)
            {
                OfferAmount = null;
                await ComponentsProc.ShowToast(ToastType.Success, "Your offer has been made");
                await PullActivity();
            }
            else
            {
                await ComponentsProc.ShowToast(ToastType.Error, "Your offer could not be made");
            }
        }

        /// <summary>
        /// Bootstrap modal with the fixed id makeOfferModal, opened by the Make an Offer button
        /// that RenderButtons emits through data-bs-target.
        /// </summary>
        private void RenderOfferModal(RenderTreeBuilder builder)
        {
            builder.OpenElement(736, "div");
            builder.AddAttribute(737, "class", "modal fade");
            builder.AddAttribute(738, "id", "makeOfferModal");
            builder.AddAttribute(739, "tabindex", "-1");
            builder.OpenElement(740, "div");
            builder.AddAttribute(741, "class", "modal-dialog modal-dialog-centered");
            builder.OpenElement(742, "div");
            builder.AddAttribute(743, "class", "modal-content");
            builder.AddMarkupContent(744, "<div class=\"modal-header\"><div class=\"modal-title\">Make an Offer</div><button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"></button></div>");
            builder.OpenElement(745, "div");
            builder.AddAttribute(746, "class", "modal-body");
            builder.AddMarkupContent(747, "<label class=\"form-label\" for=\"offerAmount\">Amount</label>");
            builder.OpenElement(748, "input");
            builder.AddAttribute(749, "id", "offerAmount");
            builder.AddAttribute(750, "class", "form-control");
            builder.AddAttribute(751, "type", "number");
            builder.AddAttribute(752, "min", "0");
            builder.AddAttribute(753, "step", "any");
            // Value and onchange together form a manual two-way binding: BindConverter formats the
            // nullable decimal for display, and CreateBinder parses the text back on change,
            // turning an empty box into null.
            builder.AddAttribute(754, "value", BindConverter.FormatValue(OfferAmount));
            builder.AddAttribute(755, "onchange", EventCallback.Factory.CreateBinder(this, value => OfferAmount = value, OfferAmount));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(756, "div");
            builder.AddAttribute(757, "class", "modal-footer");
            builder.OpenElement(758, "button");
            builder.AddAttribute(759, "type", "button");
            builder.AddAttribute(760, "class", "btn btn--primary");
            // data-bs-dismiss closes the modal as soon as the button is clicked, independently of
            // whether MakeOffer succeeds.
            builder.AddAttribute(761, "data-bs-dismiss", "modal");
            builder.AddAttribute(762, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MakeOffer));
            builder.AddContent(763, "Make Offer");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Header toolbar: favorite, view count, category icon, mint date and chain icon on the
        /// left, share, refresh and the optional ellipsis menu on the right.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "row item-node--header space");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "col-12 col-md-8 col-lg-7 col-xl-6 col-xxl-5");
            builder.OpenElement(81, "ul");
            builder.AddAttribute(82, "class", "toolbar-wrapper toolbar--summary list-unstyled");

            builder.OpenElement(83, "li");
            builder.AddAttribute(84, "class", "single-list-item");
            // AuthorizeView picks the fragment by authentication state: signed-in users get the
            // working favorite button, others get a look-alike that navigates to login.
            builder.OpenComponent<AuthorizeView>(85);
            builder.AddAttribute(86, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderFavoriteButton));
            builder.AddAttribute(95, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderFavoriteLoginButton));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(103, "\n                    ");
            builder.OpenElement(104, "li");
            builder.AddAttribute(105, "class", "single-list-item");
            builder.AddMarkupContent(106, "<i class=\"view-count-icon list-item-icon icon icon-remove_red_eye\"></i>\n                        ");
            builder.OpenElement(107, "span");
            builder.AddAttribute(108, "class", "text");
            builder.AddContent(109, Model.Views);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(110, "\n                    ");
            builder.OpenElement(111, "li");
            builder.AddAttribute(112, "class", "single-list-item");
            // Category icon: Zip and unlisted categories reuse the image icon, Pdf gets the
            // document icon.
            switch (Model.Category)
            {
                case NftItemCategory.Image:
                    builder.AddMarkupContent(113, "<i class=\"list-item-icon icon icon-image\"></i>");
                    break;
                case NftItemCategory.Audio:
                    builder.AddMarkupContent(114, "<i class=\"list-item-icon icon icon-music\"></i>");
                    break;
                case NftItemCategory.Video:
                    builder.AddMarkupContent(115, "<i class=\"list-item-icon icon icon-video-player\"></i>");
                    break;
                case NftItemCategory.Pdf:
                    builder.AddMarkupContent(116, "<i class=\"list-item-icon icon icon-document-2\"></i>");
                    break;
                case NftItemCategory.Zip:
                    builder.AddMarkupContent(117, "<i class=\"list-item-icon icon icon-image\"></i>");
                    break;
                default:
                    builder.AddMarkupContent(118, "<i class=\"list-item-icon icon icon-image\"></i>");
                    break;
            }
            builder.CloseElement();

            // The mint date is hidden while minting is still processing, even when a date is
            // present.
            if (Model.MintDate.HasValue && !Model.IsMintProcessing)
            {
                builder.OpenElement(119, "li");
                builder.AddAttribute(120, "class", "single-list-item");
                builder.OpenElement(121, "span");
                builder.AddAttribute(122, "class", "text");
                builder.AddContent(123, "Minted on ");
                // Format gives the abbreviated month name, two-digit day and four-digit year,
                // separated by spaces.
                builder.AddContent(124, Model.MintDate.Value.ToString("MMM dd yyyy"));
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(125, "li");
            builder.AddAttribute(126, "class", "single-list-item");
            builder.OpenComponent<PrivezoTooltip>(127);
            // Humanizer turns the enum value into readable text for the tooltip, while
            // CurrencyIcon supplies the matching icon class inside it.
            builder.AddAttribute(128, "TooltipText", Model.Chain.Humanize());
            builder.AddAttribute(129, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenElement(130, "i");
                tooltip.AddAttribute(131, "class", $"list-item-icon icon {CurrencyIcon}");
                tooltip.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(132, "\n            \n            ");
            builder.OpenElement(133, "div");
            builder.AddAttribute(134, "class", "col-12 col-md-4 col-xl-3 text-xl-end");
            builder.OpenElement(135, "ul");
            builder.AddAttribute(136, "class", "toolbar-wrapper toolbar--action list-unstyled");

            builder.OpenElement(137, "li");
            builder.AddAttribute(138, "class", "single-list-item");
            builder.OpenComponent<PrivezoShare>(139);
            builder.AddAttribute(140, "ShareType", ShareType.Nft);
            builder.AddAttribute(141, "CssClassButton", "");
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(142, "\n                    ");
            builder.OpenElement(143, "li");
            builder.AddAttribute(144, "class", "single-list-item");
            builder.OpenElement(145, "button");
            // Refresh calls PullData directly as an event callback, so the placeholder shows and
            // the component re-renders when the reload finishes; activity is not reloaded here.
            builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PullData));
            builder.AddMarkupContent(147, "<i class=\"list-item-icon icon icon-refresh-02\"></i>");
            builder.CloseElement();
            builder.CloseElement();

            // The ellipsis is drawn only when the model says so; RenderDropDownMenu then decides
            // which entries appear inside it.
            if (Model.IsShowEllipse)
            {
                builder.OpenElement(148, "li");
                builder.AddAttribute(149, "class", "single-list-item");
                builder.OpenComponent<PrivezoDropDownMenuEllipse>(150);
                builder.AddAttribute(151, "DropDownMenu", (RenderFragment)RenderDropDownMenu);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Favorite button for signed-in users, showing the count and checked style and calling
        /// AddFavorite on click.
        /// </summary>
        private void RenderFavoriteButton(RenderTreeBuilder favorite)
        {
            favorite.OpenElement(87, "button");
            // Blazor omits a boolean attribute whose value is false, so the button is disabled
            // only for the current owner.
            favorite.AddAttribute(88, "disabled", Model.IsCurrentOwner);
            favorite.AddAttribute(89, "class", $"item-favorite {ItemFavCss}");
            favorite.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddFavorite));
            favorite.AddMarkupContent(91, "<i class=\"list-item-icon icon favorite-icon\"></i>\n                                    ");
            favorite.OpenElement(92, "span");
            favorite.AddAttribute(93, "class", "text");
            favorite.AddContent(94, Model.Favorites);
            favorite.CloseElement();
            favorite.CloseElement();
        }

        /// <summary>
        /// Same look as the signed-in button, but a click goes to login and never changes the
        /// favorite.
        /// </summary>
        private void RenderFavoriteLoginButton(RenderTreeBuilder favorite)
        {
            favorite.OpenElement(96, "button");
            favorite.AddAttribute(97, "class", $"item-favorite {ItemFavCss}");
            favorite.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToLogin));
            favorite.AddMarkupContent(99, "<i class=\"list-item-icon icon favorite-icon\"></i>\n                                    ");
            favorite.OpenElement(100, "span");
            favorite.AddAttribute(101, "class", "text");
            favorite.AddContent(102, Model.Favorites);
            favorite.CloseElement();
            favorite.CloseElement();
        }

        /// <summary>
        /// Menu entries: Edit links to EditUrl when IsCanEditNft is true; Burn opens the confirm
        /// modal when burning is allowed and minting is not still processing.
        /// </summary>
        private void RenderDropDownMenu(RenderTreeBuilder menu)
        {
            if (Model.IsCanEditNft)
            {
                menu.OpenComponent<PrivezoDropDownItem>(152);
                menu.AddAttribute(153, "IsLink", true);
                menu.AddAttribute(154, "LinkUrl", EditUrl);
                menu.AddAttribute(155, "ChildContent", (RenderFragment)(item =>
                {
                    item.AddMarkupContent(156, "<i class=\"icon icon-pencil\"></i>\n                                            ");
                    item.AddMarkupContent(157, "<span class=\"dropdown-text\">Edit</span>");
                }));
                menu.CloseComponent();
            }

            if (Model.IsCanBurnNft && !Model.IsMintProcessing)
            {
                menu.OpenComponent<PrivezoDropDownItem>(158);
                menu.AddAttribute(159, "OnClick", EventCallback.Factory.Create(this, OpenBurnConfirm));
                menu.AddAttribute(160, "ChildContent", (RenderFragment)(item =>
                {
                    item.AddMarkupContent(161, "<i class=\"icon icon-energy-2\"></i>\n                                            ");
                    item.AddMarkupContent(162, "<span class=\"dropdown-text\">Burn NFT</span>");
                }));
                menu.CloseComponent();
            }
        }

        /// <summary>
        /// Main details row: media on the left, and on the right the title, availability,
        /// collection, creator and owner, description, and then either a processing alert or the
        /// prices and buttons.
        /// </summary>
        private void RenderDetails(RenderTreeBuilder builder)
        {
            builder.OpenElement(164, "div");
            builder.AddAttribute(165, "class", "row item-node--details space");
            builder.OpenElement(166, "div");
            builder.AddAttribute(167, "class", "col-12 col-lg-5 col-xl-5");
            builder.OpenElement(168, "div");
            builder.AddAttribute(169, "class", "image-mask");
            switch (Model.Category)
            {
                case NftItemCategory.Image:
                    builder.OpenElement(170, "a");
                    builder.AddAttribute(171, "class", "image-wrapper lightbox-wrapper");
                    // AddAttribute with only a name adds the attribute with a true value, which
                    // renders as a bare data-fslightbox, the marker the lightbox script looks for
                    // after render.
                    builder.AddAttribute(172, "data-fslightbox");
                    builder.AddAttribute(173, "href", Model.MediaUrlFull);
                    builder.OpenElement(174, "img");
                    builder.AddAttribute(175, "class", "main-image");
                    builder.AddAttribute(176, "src", Model.MediaUrl);
                    builder.AddAttribute(177, "alt", Model.AltText);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                case NftItemCategory.Audio:
                    builder.OpenElement(178, "audio");
                    builder.AddAttribute(179, "controls");
                    builder.AddAttribute(180, "src", Model.MediaUrl);
                    builder.CloseElement();
                    break;
                case NftItemCategory.Video:
                    // The MIME type comes from the file type, for example FileType "mp4" gives
                    // "video/mp4".
                    var videoType = $"video/{Model.FileType}";
                    builder.OpenElement(181, "a");
                    builder.AddAttribute(182, "class", "image-wrapper lightbox-wrapper");
                    builder.AddAttribute(183, "data-fslightbox");
                    builder.AddAttribute(184, "href", Model.MediaUrlFull);
                    builder.OpenElement(185, "video");
                    builder.AddAttribute(186, "controls");
                    builder.AddAttribute(187, "controlsList", "nodownload");
                    builder.AddAttribute(188, "poster", PosterUrl);
                    builder.OpenElement(189, "source");
                    builder.AddAttribute(190, "type", videoType);
                    // The "#t=0.001" media fragment asks the browser to start the video at 0.001
                    // seconds.
                    builder.AddAttribute(191, "src", $"{Model.MediaUrl}#t=0.001");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                // PDFs open MediaUrlFull in a new tab rather than in the lightbox, showing
                // PosterUrl as the clickable image.
                case NftItemCategory.Pdf:
                    builder.OpenElement(192, "a");
                    builder.AddAttribute(193, "class", "image-wrapper lightbox-wrapper");
                    builder.AddAttribute(194, "href", Model.MediaUrlFull);
                    builder.AddAttribute(195, "target", "_blank");
                    builder.OpenElement(196, "img");
                    builder.AddAttribute(197, "class", "main-image");
                    builder.AddAttribute(198, "src", PosterUrl);
                    builder.AddAttribute(199, "alt", Model.AltText);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                case NftItemCategory.Zip:
                    builder.OpenElement(200, "a");
                    builder.AddAttribute(201, "class", "image-wrapper lightbox-wrapper");
                    builder.AddAttribute(202, "data-fslightbox");
                    builder.AddAttribute(203, "href", Model.MediaUrlFull);
                    builder.OpenElement(204, "img");
                    builder.AddAttribute(205, "class", "main-image");
                    builder.AddAttribute(206, "src", PosterUrl);
                    builder.AddAttribute(207, "alt", Model.AltText);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                default:
                    builder.OpenElement(208, "a");
                    builder.AddAttribute(209, "class", "image-wrapper lightbox-wrapper");
                    builder.AddAttribute(210, "data-fslightbox");
                    builder.AddAttribute(211, "href", Model.MediaUrlFull);
                    builder.OpenElement(212, "img");
                    builder.AddAttribute(213, "class", "main-image");
                    builder.AddAttribute(214, "src", Model.MediaUrl);
                    builder.AddAttribute(215, "alt", Model.AltText);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(216, "\n        ");
            builder.OpenElement(217, "div");
            builder.AddAttribute(218, "class", "col-12 col-lg-7 col-xl-7 col-xxl-6");

            builder.OpenElement(219, "h1");
            builder.AddAttribute(220, "class", "item-title");
            builder.AddContent(221, Model.Name);
            if (Model.IsFeatured)
            {
                builder.OpenComponent<PrivezoTooltip>(222);
                builder.AddAttribute(223, "TooltipText", "Privezo Featured");
                builder.AddAttribute(224, "ChildContent", (RenderFragment)(tooltip =>
                    tooltip.AddMarkupContent(225, "<i class=\"icon-color icon icon-privezo-featured privezo-featured-icon\"></i>")));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(226, "\n        ");
            builder.OpenElement(227, "div");
            builder.AddAttribute(228, "class", "availability-count");
            // Availability line, for example "5 Available"; with NumberOwned 2 it continues ", You
            // own 2 items", using Humanizer's ToQuantity for the plural.
            builder.AddContent(229, Model.NumberAvailable);
            builder.AddMarkupContent(230, " Available\n");
            if (Model.NumberOwned > 0)
            {
                builder.OpenElement(231, "span");
                builder.AddContent(232, ", You own ");
                builder.AddContent(233, "items".ToQuantity(Model.NumberOwned));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(234, "\n        ");
            builder.OpenElement(235, "ul");
            builder.AddAttribute(236, "class", "item-involvement list-unstyled");

            builder.OpenElement(237, "li");
            builder.AddAttribute(238, "class", "single-list-item collection");
            builder.OpenElement(239, "div");
            builder.AddAttribute(240, "class", "item-wrapper");
            builder.OpenElement(241, "a");
            builder.AddAttribute(242, "class", "avatar-wrapper");
            builder.AddAttribute(243, "href", $"/detail/collection/{Model.CollectionUrl}");
            builder.OpenElement(244, "img");
            builder.AddAttribute(245, "class", "avatar");
            builder.AddAttribute(246, "src", Model.CollectionAvatar);
            builder.AddAttribute(247, "alt", "avatar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(248, "\n                    ");
            builder.OpenElement(249, "div");
            builder.AddAttribute(250, "class", "text");
            builder.AddMarkupContent(251, "<span class=\"title\">Collection</span>\n                        ");
            builder.OpenElement(252, "a");
            builder.AddAttribute(253, "class", "text-link hover--text");
            builder.AddAttribute(254, "href", $"/detail/collection/{Model.CollectionUrl}");
            builder.AddContent(255, Model.CollectionName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(256, "\n            ");
            builder.OpenElement(257, "li");
            builder.AddAttribute(258, "class", "single-list-item creator");
            builder.OpenElement(259, "div");
            builder.AddAttribute(260, "class", "item-wrapper");
            builder.OpenElement(261, "a");
            builder.AddAttribute(262, "class", "avatar-wrapper");
            builder.AddAttribute(263, "href", $"/user/{Model.CreatorName}");
            builder.OpenElement(264, "img");
            builder.AddAttribute(265, "class", "avatar");
            builder.AddAttribute(266, "src", Model.CreatorAvatar);
            builder.AddAttribute(267, "alt", "avatar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(268, "\n                    ");
            builder.OpenElement(269, "div");
            builder.AddAttribute(270, "class", "text");
            builder.AddMarkupContent(271, "<span class=\"title\">Creator</span>\n                        ");
            builder.OpenElement(272, "a");
            builder.AddAttribute(273, "class", "text-link hover--text");
            builder.AddAttribute(274, "href", $"/user/{Model.CreatorName}");
            builder.AddContent(275, Model.CreatorName);
            if (Model.IsVerified)
            {
                builder.OpenComponent<PrivezoTooltip>(276);
                builder.AddAttribute(277, "TooltipText", "Privezo Verified");
                builder.AddAttribute(278, "ChildContent", (RenderFragment)(tooltip =>
                    tooltip.AddMarkupContent(279, "<i class=\"icon icon-verify-sign verified-icon\"></i>")));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // With a single owner, the first entry of Owners is shown here, and RenderDetailTabs
            // omits the Owners tab.
            if (Model.IsSingleOwner)
            {
                var owner = Model.Owners.FirstOrDefault();
                builder.OpenElement(280, "li");
                builder.AddAttribute(281, "class", "single-list-item owner");
                builder.OpenElement(282, "div");
                builder.AddAttribute(283, "class", "item-wrapper");
                builder.OpenElement(284, "a");
                builder.AddAttribute(285, "class", "avatar-wrapper");
                builder.AddAttribute(286, "href", $"/user/{owner.OwnerName}");
                builder.OpenElement(287, "img");
                builder.AddAttribute(288, "class", "avatar");
                builder.AddAttribute(289, "src", owner.OwnerAvatar);
                builder.AddAttribute(290, "alt", "avatar");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(291, "\n                        ");
                builder.OpenElement(292, "div");
                builder.AddAttribute(293, "class", "text");
                builder.AddMarkupContent(294, "<span class=\"title\">Owner</span>\n                            ");
                builder.OpenElement(295, "a");
                builder.AddAttribute(296, "class", "text-link hover--text");
                builder.AddAttribute(297, "href", $"/user/{owner.OwnerName}");
                builder.AddContent(298, owner.OwnerName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(299, "\n        \n                    ");
            builder.OpenElement(300, "div");
            builder.AddAttribute(301, "class", "item-description");
            // The unlockable-content button appears only when the model carries non-blank content;
            // it opens the modal built in RenderContentModals.
            if (!string.IsNullOrWhiteSpace(Model.UnlockableContent))
            {
                builder.OpenComponent<PrivezoButton>(302);
                builder.AddAttribute(303, "Theme", Theme.Primary);
                builder.AddAttribute(304, "Text", "View Unlockable Content");
                builder.AddAttribute(305, "OnClick", EventCallback.Factory.Create(this, ShowUnlockableContent));
                builder.AddAttribute(306, "Size", ButtonSize.Small);
                builder.CloseComponent();
                builder.AddMarkupContent(307, "\n                                <br>\n                                <br>");
            }
            builder.OpenElement(308, "div");
            // The read-more script collapses this block to about 150 characters;
            // OnAfterRenderAsync re-initialises it after content changes.
            builder.AddAttribute(309, "class", "js-read-smore");
            builder.AddAttribute(310, "data-read-smore-chars", "150");
            // Casting to MarkupString makes DescriptionHtml render as HTML rather than encoded
            // text.
            builder.AddContent(311, (MarkupString)Model.DescriptionHtml);
            builder.CloseElement();
            builder.CloseElement();

            // Prices and action buttons are replaced by an info alert while minting or a purchase
            // is still processing, so nothing can be bought or listed in those states.
            if (Model.IsMintProcessing)
            {
                builder.AddMarkupContent(312, "<div class=\"privezo-alert alert--info\"><div class=\"alert-wrapper\"><div class=\"alert-icon\"><i class=\"icon icon-c-info-2\"></i></div>\n                    <div class=\"alert-content\"><p class=\"message\">NFT is still being minted on the blockchain...</p></div></div></div>");
            }
            else if (Model.IsPurchaseProcessing)
            {
                builder.AddMarkupContent(313, "<div class=\"privezo-alert alert--info\"><div class=\"alert-wrapper\"><div class=\"alert-icon\"><i class=\"icon icon-c-info-2\"></i></div>\n                    <div class=\"alert-content\"><p class=\"message\">Your purchase for this NFT is being processed...</p></div></div></div>");
            }
            else
            {
                RenderPrices(builder);
                builder.AddMarkupContent(367, "\n            ");
                RenderButtons(builder);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Price list: a fixed-price block when the listing is fixed-price, and a reserve-price
        /// block visible only to the current owner.
        /// </summary>
        private void RenderPrices(RenderTreeBuilder builder)
        {
            builder.OpenElement(314, "ul");
            builder.AddAttribute(315, "class", "item-prices list-unstyled");

            if (Model.ListingDetail != null && Model.ListingDetail.IsFixedPrice)
            {
                builder.OpenElement(316, "li");
                builder.AddAttribute(317, "class", "single-list-item item-price");
                builder.OpenElement(318, "div");
                builder.AddMarkupContent(319, "<div class=\"title\">Price</div>\n                            ");
                builder.OpenElement(320, "div");
                builder.AddAttribute(321, "class", "item-price-wrapper");
                builder.OpenElement(322, "div");
                builder.AddAttribute(323, "class", "price-blockchain");
                builder.OpenElement(324, "i");
                builder.AddAttribute(325, "class", $"icon {CurrencyIcon}");
                builder.CloseElement();
                // On Mintme the main figure is the formatted USD price and the secondary USD span
                // is skipped; other chains show the listing's crypto FixedPrice followed by "≈
                // USD, ".
                if (Model.Chain == Blockchain.Mintme)
                {
                    builder.AddContent(326, Model.PriceUsdFormat);
                }
                else
                {
                    builder.OpenElement(327, "span");
                    builder.AddContent(328, Model.ListingDetail.FixedPrice);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(329, "\n                                ");
                builder.OpenElement(330, "div");
                builder.AddAttribute(331, "class", "price-secondary");
                if (Model.Chain != Blockchain.Mintme)
                {
                    builder.OpenElement(332, "span");
                    builder.AddAttribute(333, "class", "price-usd");
                    builder.AddMarkupContent(334, "≈ ");
                    builder.AddContent(335, Model.PriceUsdFormat);
                    builder.AddContent(336, ", ");
                    builder.CloseElement();
                }
                builder.OpenElement(337, "span");
                builder.AddAttribute(338, "class", "price-privezo");
                builder.AddMarkupContent(339, "≈ <i class=\"icon icon-privezo-currency\"></i>");
                // "#,#.######" adds group separators and at most six decimals, for example
                // 1234.5678 gives "1,234.5678" and 12345.1234567 gives "12,345.123457".
                builder.AddContent(340, Model.PricePrivezo.ToString("#,#.######"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Reserve price is rendered only when the viewer is the current owner and the listing
            // has one.
            if (Model.IsCurrentOwner && Model.ListingDetail != null && Model.ListingDetail.ReservePrice.HasValue)
            {
                builder.OpenElement(341, "li");
                builder.AddAttribute(342, "class", "single-list-item item-reserve-price");
                builder.OpenElement(343, "div");
                builder.AddMarkupContent(344, "<div class=\"title\">\n                                Reserve Price\n\n                                <span class=\"tooltip-icon\" data-bs-toggle=\"tooltip\" data-bs-placement=\"top\" title=\"Reserve price is only visible to you. Offers below your reserve price will be automatically rejected.\"><i class=\"icon icon-c-info-2\"></i></span></div>\n                            ");
                builder.OpenElement(345, "div");
                builder.AddAttribute(346, "class", "item-price-wrapper");
                builder.OpenElement(347, "div");
                builder.AddAttribute(348, "class", "price-blockchain");
                builder.OpenElement(349, "i");
                builder.AddAttribute(350, "class", $"icon {CurrencyIcon}");
                builder.CloseElement();
                builder.AddMarkupContent(351, "\n                                    ");
                builder.OpenElement(352, "span");
                builder.AddContent(353, Model.ListingDetail.ReservePrice);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(354, "\n                                ");
                builder.OpenElement(355, "div");
                builder.AddAttribute(356, "class", "price-secondary");
                builder.OpenElement(357, "span");
                builder.AddAttribute(358, "class", "price-usd");
                builder.AddMarkupContent(359, "≈ ");
                builder.AddContent(360, Model.ReservePriceUsdFormat);
                builder.AddContent(361, ", ");
                builder.CloseElement();
                builder.AddMarkupContent(362, "\n                                    ");
                builder.OpenElement(363, "span");
                builder.AddAttribute(364, "class", "price-privezo");
                builder.AddMarkupContent(365, "≈ <i class=\"icon icon-privezo-currency\"></i>");
                builder.AddContent(366, Model.ReservePricePrivezo.ToString("#,#.######"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Action buttons, each behind its own condition; an owner never gets Buy or Offer, and a
        /// non-owner never gets the listing links.
        /// </summary>
        private void RenderButtons(RenderTreeBuilder builder)
        {
            builder.OpenElement(368, "div");
            builder.AddAttribute(369, "class", "button-group");

            if (!Model.IsCurrentOwner && Model.ListingDetail != null && Model.ListingDetail.IsCanBuy && Model.IsSellingEnabled)
            {
                builder.OpenElement(370, "button");
                // The Func<Task> cast picks the parameterless DoOnClickBuy overload for the event
                // callback factory, since the method group names two overloads.
                builder.AddAttribute(371, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)DoOnClickBuy));
                builder.AddAttribute(372, "class", "btn btn--primary");
                builder.AddMarkupContent(373, "<span class=\"btn-text\">\n                            Buy Now\n                        </span>");
                builder.CloseElement();
            }

            // Static markup; the button only opens the Bootstrap offer modal, and the offer is
            // sent from that modal's own button.
            if (!Model.IsCurrentOwner && Model.ListingDetail != null && Model.ListingDetail.IsCanOffer && Model.IsSellingEnabled)
            {
                builder.AddMarkupContent(374, "<button class=\"btn btn--outline-dark\" data-bs-toggle=\"modal\" data-bs-target=\"#makeOfferModal\"><span class=\"btn-text\">\n                            Make an Offer\n                        </span></button>");
            }

            // Edit Listing and List For Sale are exclusive through IsForSale, and both lead to the
            // same listing editor route for the item's Guid.
            if (Model.NumberOwned > 0 && Model.IsCurrentOwner && Model.IsForSale && Model.IsEditingEnabled && Model.IsHasListing)
            {
                builder.OpenElement(375, "a");
                builder.AddAttribute(376, "href", $"/edit/nft/list/{Model.Guid}");
                builder.AddAttribute(377, "class", "btn btn--outline-dark");
                builder.AddMarkupContent(378, "<span class=\"btn-text\">Edit Listing</span>");
                builder.CloseElement();
            }

            if (Model.NumberOwned > 0 && Model.IsCurrentOwner && !Model.IsForSale && Model.IsSellingEnabled)
            {
                builder.OpenElement(379, "a");
                builder.AddAttribute(380, "href", $"/edit/nft/list/{Model.Guid}");
                builder.AddAttribute(381, "class", "btn btn--outline-dark");
                builder.AddMarkupContent(382, "<span class=\"btn-text\">\n                            List For Sale\n                        </span>");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Two tab controls side by side: properties and tags on the left, listings, details and
        /// owners on the right.
        /// </summary>
        private void RenderTabs(RenderTreeBuilder builder)
        {
            builder.OpenElement(384, "div");
            builder.AddAttribute(385, "class", "row accordion-tabs item-node--accordion-tabs space");

            builder.OpenElement(386, "div");
            builder.AddAttribute(387, "class", "col-12 col-md-6 col-xl-5 accordion--properties-tags space");
            builder.OpenComponent<PrivezoTabControl>(388);
            builder.AddAttribute(389, "ChildContent", (RenderFragment)RenderPropertyTabs);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(418, "\n        \n        ");
            builder.OpenElement(419, "div");
            builder.AddAttribute(420, "class", "col-12 col-md-6 col-xl-7 accordion--details-price");
            builder.OpenComponent<PrivezoTabControl>(421);
            builder.AddAttribute(422, "ChildContent", (RenderFragment)RenderDetailTabs);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderPropertyTabs(RenderTreeBuilder tabs)
        {
            tabs.OpenComponent<PrivezoTabContent>(390);
            tabs.AddAttribute(391, "Title", "Properties");
            tabs.AddAttribute(392, "ChildContent", (RenderFragment)(tab =>
            {
                tab.OpenElement(393, "div");
                tab.AddAttribute(394, "class", "properties");
                // Properties render as name/value pairs; a null or empty list shows "No
                // Properties" instead. Tags below follow the same rule with a "#" prefix.
                if (Model.Properties != null && Model.Properties.Any())
                {
                    foreach (var property in Model.Properties)
                    {
                        tab.OpenElement(395, "div");
                        tab.AddAttribute(396, "class", "single-item");
                        tab.OpenElement(397, "div");
                        tab.AddAttribute(398, "class", "property-type");
                        tab.AddContent(399, property.Name);
                        tab.CloseElement();
                        tab.AddMarkupContent(400, "\n                                    ");
                        tab.OpenElement(401, "div");
                        tab.AddAttribute(402, "class", "property-body");
                        tab.AddContent(403, property.Value);
                        tab.CloseElement();
                        tab.CloseElement();
                    }
                }
                else
                {
                    tab.AddMarkupContent(404, "<p>No Properties</p>");
                }
                tab.CloseElement();
            }));
            tabs.CloseComponent();

            tabs.AddMarkupContent(405, "\n                ");
            tabs.OpenComponent<PrivezoTabContent>(406);
            tabs.AddAttribute(407, "Title", "Tags");
            tabs.AddAttribute(408, "ChildContent", (RenderFragment)(tab =>
            {
                tab.OpenElement(409, "div");
                tab.AddAttribute(410, "class", "button-group button-group--tags");
                if (Model.Tags != null && Model.Tags.Any())
                {
                    foreach (var tag in Model.Tags)
                    {
                        tab.OpenElement(411, "button");
                        tab.AddAttribute(412, "class", "btn btn--gray-light btn--outline-gray btn--xs");
                        tab.OpenElement(413, "span");
                        tab.AddAttribute(414, "class", "btn-text");
                        tab.AddMarkupContent(415, "<span>#</span>");
                        tab.AddContent(416, tag);
                        tab.CloseElement();
                        tab.CloseElement();
                    }
                }
                else
                {
                    tab.AddMarkupContent(417, "<p>No Tags</p>");
                }
                tab.CloseElement();
            }));
            tabs.CloseComponent();
        }

        /// <summary>
        /// Listings and Owners tabs appear only when they have rows; Owners also needs more than
        /// one owner, because a single owner is shown in the details column.
        /// </summary>
        private void RenderDetailTabs(RenderTreeBuilder tabs)
        {
            if (Model.Listings != null && Model.Listings.Any())
            {
                tabs.OpenComponent<PrivezoTabContent>(423);
                tabs.AddAttribute(424, "Title", "Listings");
                tabs.AddAttribute(425, "ChildContent", (RenderFragment)RenderListingsTab);
                tabs.CloseComponent();
            }

            tabs.OpenComponent<PrivezoTabContent>(464);
            tabs.AddAttribute(465, "Title", "Details");
            tabs.AddAttribute(466, "ChildContent", (RenderFragment)RenderDetailsTab);
            tabs.CloseComponent();

            if (!Model.IsSingleOwner && Model.Owners != null && Model.Owners.Any())
            {
                tabs.OpenComponent<PrivezoTabContent>(558);
                tabs.AddAttribute(559, "Title", "Owners");
                tabs.AddAttribute(560, "ChildContent", (RenderFragment)RenderOwnersTab);
                tabs.CloseComponent();
            }
        }

        /// <summary>
        /// Listings table. For Mintme items the unit price column shows the USD format, so the
        /// first two columns carry the same value; other chains show the crypto unit price.
        /// </summary>
        private void RenderListingsTab(RenderTreeBuilder tab)
        {
            tab.OpenElement(426, "div");
            tab.AddAttribute(427, "class", "tab-listings");
            tab.OpenElement(428, "div");
            tab.AddAttribute(429, "class", "privezo-table privezo-table--md");
            tab.OpenElement(430, "table");
            tab.AddAttribute(431, "class", "table");
            tab.AddMarkupContent(432, "<thead><tr><th>Unit Price</th>\n                                <th class=\"text--right\">USD Unit Price</th>\n                                <th class=\"text--center\">Quantity</th></tr></thead>\n                            ");
            tab.OpenElement(433, "tbody");
            foreach (var listing in Model.Listings)
            {
                tab.OpenElement(434, "tr");

                tab.OpenElement(435, "td");
                tab.OpenElement(436, "span");
                tab.AddAttribute(437, "class", "listings-value listings-value--unit-price text-with-icon");
                tab.OpenElement(438, "i");
                tab.AddAttribute(439, "class", $"icon--before icon {CurrencyIcon}");
                tab.CloseElement();
                if (Model.Chain == Blockchain.Mintme)
                {
                    tab.AddContent(440, listing.UnitPriceUsdFormat);
                }
                else
                {
                    tab.AddContent(441, listing.UnitPriceCrypto);
                }
                tab.CloseElement();
                tab.CloseElement();

                tab.AddMarkupContent(442, "\n                                    ");
                tab.OpenElement(443, "td");
                tab.AddAttribute(444, "class", "text--right");
                tab.OpenElement(445, "span");
                tab.AddAttribute(446, "class", "listings-value listings-value--usd-unit-price");
                tab.AddContent(447, listing.UnitPriceUsdFormat);
                tab.CloseElement();
                tab.CloseElement();

                tab.AddMarkupContent(448, "\n                                    ");
                tab.OpenElement(449, "td");
                tab.AddAttribute(450, "class", "text--center");
                tab.OpenElement(451, "span");
                tab.AddAttribute(452, "class", "listings-value listings-value--quantity");
                tab.AddContent(453, listing.Quantity);
                tab.CloseElement();
                tab.CloseElement();

                tab.AddMarkupContent(454, "\n                                    ");
                tab.OpenElement(455, "td");
                // No Buy button on the viewer's own listings.
                if (!listing.IsListingOwner)
                {
                    tab.OpenElement(456, "span");
                    tab.AddAttribute(457, "class", "listings-value listings-value--buy");
                    tab.OpenElement(458, "button");
                    // The lambda captures this iteration's listing (C# foreach gives each
                    // iteration its own variable), so each row's button buys that row's listing.
                    tab.AddAttribute(459, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DoOnClickBuy(listing.ListingGuid)));
                    tab.AddAttribute(460, "class", "text-content btn btn--primary btn--sm");
                    tab.AddAttribute(461, "type", "button");
                    tab.AddContent(462, "Buy");
                    tab.CloseElement();
                    tab.CloseElement();
                }
                tab.CloseElement();

                tab.CloseElement();
            }
            tab.CloseElement();
            tab.CloseElement();
            tab.CloseElement();
            tab.AddMarkupContent(463, "\n                    <div class=\"privezo-table-wrapper\"></div>");
            tab.CloseElement();
        }

        /// <summary>
        /// Details tab. Contract, token ID and token standard rows are skipped for Mintme, and
        /// royalties, file format, resolution, file size and metadata state are always shown.
        /// </summary>
        private void RenderDetailsTab(RenderTreeBuilder tab)
        {
            tab.OpenElement(467, "div");
            tab.AddAttribute(468, "class", "tab-details");
            tab.OpenElement(469, "ul");
            tab.AddAttribute(470, "class", "tab-details-list list-unstyled");

            tab.OpenElement(471, "li");
            tab.AddAttribute(472, "class", "single-list-item");
            tab.AddMarkupContent(473, "<div class=\"title\">Blockchain</div>\n                        ");
            tab.OpenElement(474, "div");
            tab.AddAttribute(475, "class", "value");
            tab.AddContent(476, Model.Chain.Humanize());
            tab.CloseElement();
            tab.CloseElement();

            if (Model.Chain != Blockchain.Mintme)
            {
                tab.OpenElement(477, "li");
                tab.AddAttribute(478, "class", "single-list-item list-item--contact-address");
                tab.OpenElement(479, "div");
                tab.AddAttribute(480, "class", "title");
                // Stellar items label the address as a token address; the other chains that reach
                // here call it a contract address.
                if (Model.Chain == Blockchain.Stellar)
                {
                    tab.AddMarkupContent(481, "<span>Token Address</span>");
                }
                else
                {
                    tab.AddMarkupContent(482, "<span>Contract Address</span>");
                }
                tab.CloseElement();
                // The address cell shows lata minting, a minting spinner, or a link to the
                // explorer URL with the address shortened for display, in that order of
                // precedence.
                if (Model.IsLataMinting)
                {
                    tab.AddMarkupContent(483, "<span>Lata Minting Enabled</span>");
                }
                else if (Model.IsMintProcessing)
                {
                    tab.AddMarkupContent(484, "<div class=\"minting-status\"><span class=\"text\">Minting</span>\n                                        <div class=\"circle-half-loader\"><div class=\"loader\"></div></div></div>");
                }
                else
                {
                    tab.OpenElement(485, "a");
                    tab.AddAttribute(486, "href", Model.ContractAddressUrl);
                    tab.AddAttribute(487, "class", "value");
                    tab.AddAttribute(488, "target", "_blank");
                    tab.AddAttribute(489, "style", "word-break: break-all;");
                    tab.AddContent(490, StringProcessor.ShortenWalletAddress(Model.ContractAddress));
                    tab.AddMarkupContent(491, " <i class=\"icon icon-launch\"></i>");
                    tab.CloseElement();
                }
                tab.CloseElement();

                // Lata-minting items have no token ID row.
                if (!Model.IsLataMinting)
                {
                    tab.OpenElement(492, "li");
                    tab.AddAttribute(493, "class", "single-list-item");
                    tab.AddMarkupContent(494, "<div class=\"title\">Token ID</div>");
                    if (Model.IsMintProcessing)
                    {
                        tab.AddMarkupContent(495, "<div class=\"minting-status\"><span class=\"text\">Minting</span>\n                                        <div class=\"circle-half-loader\"><div class=\"loader\"></div></div></div>");
                    }
                    else
                    {
                        tab.OpenElement(496, "div");
                        tab.AddAttribute(497, "class", "value");
                        tab.AddContent(498, Model.TokenId);
                        tab.CloseElement();
                    }
                    tab.CloseElement();
                }

                tab.OpenElement(499, "li");
                tab.AddAttribute(500, "class", "single-list-item");
                tab.AddMarkupContent(501, "<div class=\"title\">Token Standard</div>\n                            ");
                tab.OpenElement(502, "div");
                tab.AddAttribute(503, "class", "value");
                tab.AddContent(504, Model.TokenStandard);
                tab.CloseElement();
                tab.CloseElement();
            }

            tab.OpenElement(505, "li");
            tab.AddAttribute(506, "class", "single-list-item");
            tab.AddMarkupContent(507, "<div class=\"title\">Creator Royalties</div>\n                        ");
            tab.OpenElement(508, "div");
            tab.AddAttribute(509, "class", "value");
            // Royalties are printed as-is followed by "%", for example 10 becomes "10%".
            tab.AddContent(510, Model.Royalties);
            tab.AddMarkupContent(511, "<span>%</span>");
            tab.CloseElement();
            tab.CloseElement();

            tab.AddMarkupContent(512, "\n                    ");
            tab.OpenElement(513, "li");
            tab.AddAttribute(514, "class", "single-list-item");
            tab.AddMarkupContent(515, "<div class=\"title\">File Format</div>\n                        ");
            tab.OpenElement(516, "div");
            tab.AddAttribute(517, "class", "value");
            tab.AddContent(518, Model.FileType);
            tab.CloseElement();
            tab.CloseElement();

            // Resolution appears only for images, as width x height, for example "1920 x 1080".
            if (Model.Category == NftItemCategory.Image)
            {
                tab.OpenElement(519, "li");
                tab.AddAttribute(520, "class", "single-list-item");
                tab.AddMarkupContent(521, "<div class=\"title\">Resolution</div>\n                            ");
                tab.OpenElement(522, "div");
                tab.AddAttribute(523, "class", "value");
                tab.AddContent(524, Model.FileWidth);
                tab.AddContent(525, " x ");
                tab.AddContent(526, Model.FileHeight);
                tab.CloseElement();
                tab.CloseElement();
            }

            tab.OpenElement(527, "li");
            tab.AddAttribute(528, "class", "single-list-item");
            tab.AddMarkupContent(529, "<div class=\"title\">File Size</div>\n                        ");
            tab.OpenElement(530, "div");
            tab.AddAttribute(531, "class", "value");
            // Humanizer's Bytes() converts the size for display, for example 2048 bytes shows as
            // "2 KB".
            tab.AddContent(532, Model.FileSize.Bytes());
            tab.CloseElement();
            tab.CloseElement();

            tab.AddMarkupContent(533, "\n                    ");
            tab.OpenElement(534, "li");
            tab.AddAttribute(535, "class", "single-list-item");
            tab.AddMarkupContent(536, "<div class=\"title\">Metadata</div>\n                        ");
            tab.OpenElement(537, "div");
            tab.AddAttribute(538, "class", "value");
            if (Model.IsMetadataFrozen)
            {
                tab.AddMarkupContent(539, "<span>frozen</span>");
            }
            else
            {
                tab.AddMarkupContent(540, "<span>editable</span>");
            }
            tab.CloseElement();
            tab.CloseElement();

            tab.CloseElement();

            tab.AddMarkupContent(541, "\n                ");
            tab.OpenElement(542, "div");
            tab.AddAttribute(543, "class", "tab-content-footer");
            // Without a MetadataUrl, View Metadata opens the modal showing Model.MetaData;
            // otherwise it links to the URL in a new tab.
            if (string.IsNullOrWhiteSpace(Model.MetadataUrl))
            {
                tab.OpenElement(544, "a");
                tab.AddAttribute(545, "class", "view-metadata");
                tab.AddAttribute(546, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowMetadata));
                tab.AddMarkupContent(547, "<i class=\"icon icon-code\"></i>View Metadata ");
                tab.CloseElement();
            }
            else
            {
                tab.OpenElement(548, "a");
                tab.AddAttribute(549, "class", "view-metadata");
                tab.AddAttribute(550, "href", Model.MetadataUrl);
                tab.AddAttribute(551, "target", "_blank");
                tab.AddMarkupContent(552, "<i class=\"icon icon-code\"></i>View Metadata ");
                tab.CloseElement();
            }
            tab.OpenElement(553, "a");
            tab.AddAttribute(554, "class", "view-ipfs");
            tab.AddAttribute(555, "href", Model.MediaUrlIpfs);
            tab.AddAttribute(556, "target", "_blank");
            tab.AddMarkupContent(557, "<i class=\"icon icon-ipfs\"></i>View on IPFS ");
            tab.CloseElement();
            tab.CloseElement();

            tab.CloseElement();
        }

        /// <summary>
        /// Owners grid with one avatar link per owner to that user's page.
        /// </summary>
        private void RenderOwnersTab(RenderTreeBuilder tab)
        {
            tab.OpenElement(561, "div");
            tab.AddAttribute(562, "class", "tab-owners");
            tab.OpenElement(563, "div");
            tab.AddAttribute(564, "class", "tab-owners-list");
            foreach (var owner in Model.Owners)
            {
                tab.OpenElement(565, "a");
                tab.AddAttribute(566, "href", $"/user/{owner.OwnerName}");
                tab.AddAttribute(567, "class", "avatar-content");
                tab.OpenElement(568, "img");
                tab.AddAttribute(569, "class", "avatar");
                tab.AddAttribute(570, "src", owner.OwnerAvatar);
                tab.AddAttribute(571, "alt", "img");
                tab.CloseElement();
                tab.AddMarkupContent(572, "\n                                ");
                tab.OpenElement(573, "span");
                tab.AddAttribute(574, "class", "title");
                tab.AddContent(575, owner.OwnerName);
                tab.CloseElement();
                // The badge follows the item's IsVerified flag, so it appears on every owner row
                // or on none.
                if (Model.IsVerified)
                {
                    tab.OpenComponent<PrivezoTooltip>(576);
                    tab.AddAttribute(577, "TooltipText", "Privezo Verified");
                    tab.AddAttribute(578, "ChildContent", (RenderFragment)(tooltip =>
                        tooltip.AddMarkupContent(579, "<i class=\"icon icon-verify-sign verified-icon\"></i>")));
                    tab.CloseComponent();
                }
                tab.CloseElement();
            }
            tab.CloseElement();
            tab.CloseElement();
        }

        private void RenderActivity(RenderTreeBuilder builder)
        {
            // Null and empty lists both skip the whole section, heading included.
            if (ModelActivity == null || !ModelActivity.Any())
            {
                return;
            }

            builder.OpenElement(580, "div");
            builder.AddAttribute(581, "class", "row item-node--activity mb-4");
            builder.OpenElement(582, "div");
            builder.AddAttribute(583, "class", "col-12");
            builder.OpenElement(584, "div");
            builder.AddAttribute(585, "class", "accordion-wrapper");
            builder.AddMarkupContent(586, "<div class=\"title-bar\"><span class=\"header-title\">Activity</span>\n                            <button class=\"collapsible-button\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#collapseActivity2\" aria-expanded=\"true\" aria-controls=\"collapseActivity2\"><i class=\"icon icon-up-arrow\"></i></button></div>\n                        \n                        ");
            builder.OpenElement(587, "div");
            builder.AddAttribute(588, "id", "collapseActivity2");
            builder.AddAttribute(589, "class", "accordion-collapse collapse show");
            builder.AddAttribute(590, "data-bs-parent", "#accordionExample");
            builder.OpenElement(591, "div");
            builder.AddAttribute(592, "class", "body-wrapper");
            builder.OpenElement(593, "div");
            builder.AddAttribute(594, "class", "privezo-table privezo-table--activity");
            builder.OpenElement(595, "table");
            builder.AddAttribute(596, "class", "table");
            builder.AddMarkupContent(597, "<thead><tr><th>Event</th>\n                                            <th>Price</th>\n                                            <th>From</th>\n                                            <th>To</th>\n                                            <th>Date</th></tr></thead>\n                                        ");
            builder.OpenElement(598, "tbody");

            // One row per activity: event icon and label, price with its USD equivalent, sender,
            // receiver and relative date.
            foreach (var activity in ModelActivity)
            {
                builder.OpenElement(599, "tr");

                builder.OpenElement(600, "td");
                builder.OpenElement(601, "span");
                builder.AddAttribute(602, "class", "activity-value--event text-with-icon");
                if (activity.Event == NftEventType.List)
                {
                    builder.AddMarkupContent(603, "<i class=\"icon--before icon icon-tag-2\"></i>\n                                                            ");
                    builder.AddMarkupContent(604, "<span>List</span>");
                }
                else if (activity.Event == NftEventType.Sale)
                {
                    builder.AddMarkupContent(605, "<i class=\"icon--before icon icon-cart-sale\"></i>\n                                                            ");
                    builder.AddMarkupContent(606, "<span>Sale</span>");
                }
                else if (activity.Event == NftEventType.Transfer)
                {
                    builder.AddMarkupContent(607, "<i class=\"icon--before icon icon-swap-horizontal\"></i>\n                                                            ");
                    builder.AddMarkupContent(608, "<span>Transfer</span>");
                }
                else if (activity.Event == NftEventType.Mint)
                {
                    // Mint rows use the activity's own CurrencyIcon rather than a fixed icon.
                    builder.OpenElement(609, "i");
                    builder.AddAttribute(610, "class", $"icon--before icon {activity.CurrencyIcon} icon-blockchain");
                    builder.CloseElement();
                    builder.AddMarkupContent(611, "\n                                                            ");
                    builder.AddMarkupContent(612, "<span>Minted</span>");
                }
                else if (activity.Event == NftEventType.Offer)
                {
                    builder.AddMarkupContent(613, "<i class=\"icon--before icon icon-money-bag\"></i>\n                                                            ");
                    builder.AddMarkupContent(614, "<span>Offer</span>");
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(615, "\n                                                ");
                builder.OpenElement(616, "td");
                builder.OpenElement(617, "span");
                builder.AddAttribute(618, "class", "activity-value--price table-content-num text-with-icon");
                // A price of zero or less shows "--" and drops the USD line.
                if (activity.PriceChain > 0)
                {
                    builder.OpenElement(619, "i");
                    builder.AddAttribute(620, "class", $"icon--before icon {activity.CurrencyIcon} icon-blockchain");
                    builder.CloseElement();
                    builder.AddContent(621, activity.PriceChain);
                }
                else
                {
                    builder.AddMarkupContent(622, "<span>--</span>");
                }
                builder.CloseElement();
                if (activity.PriceChain > 0)
                {
                    builder.OpenElement(623, "span");
                    builder.AddAttribute(624, "class", "activity-value--price activity-value--price--usd table-content-num text-with-icon");
                    builder.AddMarkupContent(625, "<i class=\"icon--before\">≈</i>\n                                                            ");
                    builder.AddContent(626, activity.PriceUsdFormat);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.AddMarkupContent(627, "\n                                                ");
                builder.OpenElement(628, "td");
                // A known username becomes a profile link; otherwise the shortened wallet address
                // is shown as text.
                if (!string.IsNullOrWhiteSpace(activity.FromUserName))
                {
                    builder.OpenElement(629, "a");
                    builder.AddAttribute(630, "class", "activity-value--from");
                    builder.AddAttribute(631, "href", $"/user/{activity.FromUserName}");
                    builder.AddContent(632, activity.FromUserName);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(633, StringProcessor.ShortenWalletAddress(activity.FromAddress));
                }
                builder.CloseElement();

                builder.AddMarkupContent(634, "\n                                                ");
                builder.OpenElement(635, "td");
                // The receiver cell is filled only for Sale and Transfer events and stays empty
                // for other event types.
                if (activity.Event == NftEventType.Sale || activity.Event == NftEventType.Transfer)
                {
                    if (!string.IsNullOrWhiteSpace(activity.ToUserName))
                    {
                        builder.OpenElement(636, "a");
                        builder.AddAttribute(637, "class", "activity-value--to");
                        builder.AddAttribute(638, "href", $"/user/{activity.ToUserName}");
                        builder.AddContent(639, activity.ToUserName);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddContent(640, StringProcessor.ShortenWalletAddress(activity.ToAddress));
                    }
                }
                builder.CloseElement();

                builder.AddMarkupContent(641, "\n                                                ");
                builder.OpenElement(642, "td");
                builder.OpenElement(643, "span");
                builder.AddAttribute(644, "class", "activity-value--date text-with-icon");
                // Humanizer renders the date relative to now, for example "2 hours ago".
                builder.AddContent(645, activity.Date.Humanize());
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Unlockable content and metadata modals. The bodies read Model on each render, and the
        /// captured references let the open and close handlers reach them.
        /// </summary>
        private void RenderContentModals(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PrivezoModalBare>(646);
            builder.AddAttribute(647, "Title", "Unlockable Content");
            builder.AddAttribute(648, "AddCss", "modal--success-message");
            builder.AddAttribute(649, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(650, "div");
                body.AddAttribute(651, "style", "word-break: break-all");
                body.AddContent(652, Model.UnlockableContent);
                body.CloseElement();
            }));
            builder.AddAttribute(653, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenComponent<PrivezoButton>(654);
                footer.AddAttribute(655, "Theme", Theme.OutlineDark);
                footer.AddAttribute(656, "Text", "Close");
                footer.AddAttribute(657, "OnClick", EventCallback.Factory.Create(this, CloseModalUnlockableContent));
                footer.CloseComponent();
            }));
            // The capture runs when the child is created during render, so ModalUnlockableContent
            // stays null until the item has rendered once.
            builder.AddComponentReferenceCapture(658, value => ModalUnlockableContent = (PrivezoModalBare)value);
            builder.CloseComponent();

            builder.AddMarkupContent(659, "\n        ");
            builder.OpenComponent<PrivezoModalBare>(660);
            builder.AddAttribute(661, "Title", "Metadata");
            builder.AddAttribute(662, "AddCss", "modal--success-message");
            builder.AddAttribute(663, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(664, "div");
                body.AddAttribute(665, "class", "metadata");
                body.AddContent(666, Model.MetaData);
                body.CloseElement();
            }));
            builder.AddAttribute(667, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenComponent<PrivezoButton>(668);
                footer.AddAttribute(669, "Theme", Theme.OutlineDark);
                footer.AddAttribute(670, "Text", "Close");
                footer.AddAttribute(671, "OnClick", EventCallback.Factory.Create(this, CloseModalMetadata));
                footer.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(672, value => ModalMetadata = (PrivezoModalBare)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Burn confirm modal, burn progress modal, wallet picker and checkout, each captured into
        /// the matching property for the burn and buy handlers.
        /// </summary>
        private void RenderBurnModals(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PrivezoModalBare>(673);
            builder.AddAttribute(674, "Title", "Burn Confirmation");
            builder.AddAttribute(675, "AddCss", " modal--burn-nft");
            builder.AddAttribute(676, "Body", (RenderFragment)RenderBurnConfirmBody);
            builder.AddAttribute(699, "Footer", (RenderFragment)RenderBurnConfirmFooter);
            // Captured here, and BurnNft closes it before CompleteBurnNft opens the progress
            // modal.
            builder.AddComponentReferenceCapture(713, value => ModalBurnConfirm = (PrivezoModalBare)value);
            builder.CloseComponent();

            builder.AddMarkupContent(714, "\n        ");
            builder.OpenComponent<PrivezoModalBare>(715);
            builder.AddAttribute(716, "Title", "Burning Your NFT");
            builder.AddAttribute(717, "AddCss", "modal--complete-listing");
            builder.AddAttribute(718, "Body", (RenderFragment)RenderBurnProgressBody);
            // The progress modal is captured as ModalCompleteListing, which CompleteBurnNft opens
            // and closes.
            builder.AddComponentReferenceCapture(727, value => ModalCompleteListing = (PrivezoModalBare)value);
            builder.CloseComponent();

            builder.AddMarkupContent(728, "\n        ");
            builder.OpenComponent<PrivezoWalletChooser>(729);
            // WalletChosen stores the picked wallet and restarts CompleteBurnNft.
            builder.AddAttribute(730, "OnWalletChosen", EventCallback.Factory.Create<WalletLogin>(this, WalletChosen));
            builder.AddComponentReferenceCapture(731, value => ModalWalletChooser = (PrivezoWalletChooser)value);
            builder.CloseComponent();

            builder.AddMarkupContent(732, "\n        ");
            builder.OpenComponent<PrivezoNftCheckout>(733);
            // DoSuccess reloads the item after a completed purchase.
            builder.AddAttribute(734, "CheckoutSuccesful", EventCallback.Factory.Create(this, DoSuccess));
            builder.AddComponentReferenceCapture(735, value => ModalCheckout = (PrivezoNftCheckout)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Confirm body: a warning, the burnable count, for example "You own 3 copies" via
        /// ToQuantity, and the quantity input.
        /// </summary>
        private void RenderBurnConfirmBody(RenderTreeBuilder body)
        {
            body.OpenElement(677, "div");
            body.AddAttribute(678, "class", "text-content text-center");
            body.OpenElement(679, "div");
            body.AddAttribute(680, "class", "sub-title");
            body.AddMarkupContent(681, "<p>Once you burn tokens, they can never be recovered.</p>\n                    ");
            body.OpenElement(682, "p");
            body.AddContent(683, "You own ");
            body.AddContent(684, "copies".ToQuantity(Model.CanBurnQuantity));
            body.AddContent(685, " of this NFT that are not listed for sale");
            body.CloseElement();
            body.AddMarkupContent(686, "\n                    ");
            body.AddMarkupContent(687, "<p>How many copies do you wish to burn?</p><br>\n                    ");
            body.OpenElement(688, "div");
            body.AddAttribute(689, "class", "item-inner-content");
            body.OpenElement(690, "div");
            body.AddAttribute(691, "class", "input-group");
            // Syncfusion numeric box for a nullable int, with no spin buttons and a minimum of 0.
            body.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<int?>>(692);
            body.AddAttribute(693, "Min", (int?)0);
            body.AddAttribute(694, "CssClass", "privezo-syncfusion privezo-numeric-textbox");
            body.AddAttribute(695, "ShowSpinButton", false);
            // Value, ValueChanged and ValueExpression form the two-way binding on CountToBurn, the
            // same three attributes @bind-Value produces.
            body.AddAttribute(696, "Value", CountToBurn);
            body.AddAttribute(697, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => CountToBurn = value));
            body.AddAttribute(698, "ValueExpression", (Expression<Func<int?>>)(() => CountToBurn));
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }

        private void RenderBurnConfirmFooter(RenderTreeBuilder footer)
        {
            footer.OpenElement(700, "div");
            footer.AddAttribute(701, "class", "button-group");
            footer.OpenElement(702, "button");
            footer.AddAttribute(703, "class", "btn btn--icon btn--danger");
            footer.AddAttribute(704, "type", "button");
            // Starts BurnNft, which validates the count before any request; Cancel only closes the
            // modal.
            footer.AddAttribute(705, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BurnNft));
            footer.AddMarkupContent(706, "<i class=\"icon icon-energy-2\"></i>\n                        ");
            footer.AddMarkupContent(707, "<span class=\"btn-text\">Burn My NFT</span>");
            footer.CloseElement();
            footer.AddMarkupContent(708, "\n                    ");
            footer.OpenComponent<PrivezoButton>(709);
            footer.AddAttribute(710, "Theme", Theme.OutlineDark);
            footer.AddAttribute(711, "Text", "Cancel");
            footer.AddAttribute(712, "OnClick", EventCallback.Factory.Create(this, CloseBurnConfirm));
            footer.CloseComponent();
            footer.CloseElement();
        }

        /// <summary>
        /// Progress steps for the burn modal. The wallet confirmation step is shown only for items
        /// without lata minting, matching CompleteBurnNft's skip, while the saving step is always
        /// shown.
        /// </summary>
        private void RenderBurnProgressBody(RenderTreeBuilder body)
        {
            if (!Model.IsLataMinting)
            {
                body.OpenElement(719, "div");
                // The step's state class comes from MintSteps, which CompleteBurnNft updates and
                // re-renders after each change.
                body.AddAttribute(720, "class", $"single-item confirm-listing {MintSteps.IsWaitingOnWalletConfirmationCss}");
                body.AddMarkupContent(721, "<div class=\"item-number\"><div class=\"circle-loader\"><svg class=\"circular\" viewBox=\"25 25 50 50\"><circle class=\"path\" cx=\"50\" cy=\"50\" r=\"20\" stroke-miterlimit=\"10\"></circle></svg></div>\n                        \n                        <i class=\"icon icon-check\"></i></div>\n                    ");
                body.AddMarkupContent(722, "<div class=\"text-content\"><div class=\"title\">Confirm Burn</div>\n                        <div class=\"sub-title\">\n                            Check your crypto wallet to confirm your burn.\n                        </div></div>");
                body.CloseElement();
            }

            body.OpenElement(723, "div");
            // Uses IsSavingDataCss, which changes when CompleteBurnNft sets IsSavingData and later
            // IsSavingDataDone.
            body.AddAttribute(724, "class", $"single-item approve-token {MintSteps.IsSavingDataCss}");
            body.AddMarkupContent(725, "<div class=\"item-number\"><div class=\"circle-loader\"><svg class=\"circular\" viewBox=\"25 25 50 50\"><circle class=\"path\" cx=\"50\" cy=\"50\" r=\"20\" stroke-miterlimit=\"10\"></circle></svg></div>\n                    \n                    <i class=\"icon icon-check\"></i></div>\n\n                ");
            body.AddMarkupContent(726, "<div class=\"text-content\"><div class=\"title\">Saving your results</div>\n                    <div class=\"sub-title\">\n                        Saving the burn to the marketplace\n                    </div></div>");
            body.CloseElement();
        }
    }
}
