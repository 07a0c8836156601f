/*
 * Provides an authorized page for editing an existing NFT's listing. It loads the listing model
 * for the route id and converts any listing dates to local time. On completion it may obtain a
 * wallet-signed Stellar transaction, then posts the model and navigates to the NFT's detail page
 * with a result toast. It can also delete the NFT and add reserved-buyer entries. The inherited
 * IsSaving flag guards saving and deletion against overlapping runs, and MintSteps flags track
 * progress through the listing modal. When a Stellar listing change needs a signature and no
 * wallet is active, the wallet chooser opens and WalletChosen re-runs CompleteListing once a
 * wallet is picked.
 */
using Blazored.LocalStorage;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using LanvaTix.Customer.Web.Shared.Models.Create;
using LanvaTix.Customer.Web.Shared.Models.Create.CreateSingleModel;
using System.Web;

using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;

namespace LanvaTix.Customer.Web.Client.Pages.Create;

[Authorize]
[Layout(typeof(LayoutCreate))]
[Route("/edit/nft/list/{ParamNftId}")]
public partial class ListNft : PrivezoPageComponent
{
    /// <summary>
    /// Bound from the {ParamNftId} route segment and used as the id in the geteditlisting request.
    /// </summary>
    [Parameter]
    public string? ParamNftId { get; set; }

    [Inject]
    public NavigationManager NavManager { get; set; } = default!;

    public string SuccessImagePath
    {
        get
        {
            // Each read picks one of these two paths at random, so repeated reads can return
            // different images.
            var imgs = new List<string>
            {
                "/img/internal/success-message-v1.png",
                "/img/internal/success-message-v2.png"
            };

            var randomiser = new Random();
            // Next(0, 2) returns 0 or 1, so both list entries can be chosen and the index never
            // overruns the list.
            var i = randomiser.Next(0, imgs.Count);
            return imgs[i];
        }
    }

    public MintSteps MintSteps { get; set; } = new();

    public bool IsExistingCollectionSelected { get; set; } = false;

    public Step5ListingModel? Model { get; set; }
    
    public PrivezoModalBare? ModalCompleteListing { get; set; }

    public PrivezoModalBare? ModalItemListed { get; set; }

    public PrivezoModalBare? ModalDeleteConfirm { get; set; }

    public PrivezoWalletChooser? ModalWalletChooser { get; set; }

    /// <summary>
    /// Mintme prices are shown in US$ rather than a native token symbol. Chains not listed get
    /// no symbol.
    /// </summary>
    private string CurrencySymbol
    {
        get
        {
            // A model that is not loaded yet, or one with no chain set, yields an empty symbol
            // before the switch runs.
            if (Model?.Blockchain == null)
            {
                return string.Empty;
            }

            return Model?.Blockchain switch
            {
                Blockchain.Stellar => "XLM",
                Blockchain.Ethereum => "ETH",
                Blockchain.Polygon => "MATIC",
                Blockchain.Mintme => "US$",
                _ => string.Empty
            };
        }
    }

    private List<string>? SelectedTags { get; set; }

    private string ListingText {
        get
        {
            // This default stays until the model loads; afterwards IsForSale true gives "Save and
            // List NFT" and false gives "Save and Delist NFT".
            var listing = "Complete Listing";

            if (Model != null)
            {
                listing = Model.IsForSale ? "Save and List NFT" : "Save and Delist NFT";
            }

            return listing;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // A blank id skips loading, so Model stays null.
        if (!string.IsNullOrWhiteSpace(ParamNftId))
        {
            Model = await ApiDataClient.Get<Step5ListingModel>($"api/nftitems/geteditlisting/{ParamNftId}");
            if (Model == null)
            {
                // A null response means there is no editable listing for this id, so the page
                // redirects instead of rendering.
                NavManager.NavigateTo("/explore");
            }
            else if (Model.IsSpecifyListingDates)
            {
                // Start and end are converted to local time independently, and only when listing
                // dates are specified.
                if (Model.DurationStart.HasValue)
                {
                    Model.DurationStart = Model.DurationStart.Value.ToLocalTime();
                }

                if (Model.DurationEnd.HasValue) {
                    Model.DurationEnd = Model.DurationEnd.Value.ToLocalTime();
                }
            }
        }

        await base.OnInitializedAsync();
    }

    private async Task CompleteListing()
    {
        try
        {
            // Calls that arrive while a save is running do nothing; the finally block clears the
            // flag on every exit path.
            if (!IsSaving)
            {
                IsSaving = true;

                if (Model.IsMinted)
                {
                    if (ActiveWallet == null)
                    {
                        // A signature is only needed when the sale flag or the quantity differs
                        // from the loaded original values; unchanged listings save without a
                        // wallet.
                        if (Model.IsForSale != Model.IsForSaleOriginal || Model.NumberToBeSold != Model.NumberToBeSoldOriginal)
                        {
                            if (Model.Blockchain == Blockchain.Stellar)
                            {
                                await ModalCompleteListing!.CloseModal();
                                await ModalWalletChooser!.Open();
                                // Returning here still runs the finally block, so IsSaving is
                                // cleared and WalletChosen can call this method again.
                                return;
                            }
                        }
                    }
                }

                if (ModalCompleteListing != null)
                {
                    await ModalCompleteListing.OpenModal();

                    // Progress flags are reset on each run so a retry starts with no steps marked
                    // done.
                    MintSteps = new MintSteps();

                    if (Model.IsMinted)
                    {
                        if (Model.Blockchain == Blockchain.Stellar)
                        {
                            if (Model.IsForSale != Model.IsForSaleOriginal || Model.NumberToBeSold != Model.NumberToBeSoldOriginal)
                            {
                                MintSteps.IsWaitingOnWalletConfirmation = true;
                                StateHasChanged();

                                NftListingStellarClaimableResultModel claimable;
                                // Both requests differ only in the trailing flag, which carries
                                // the new IsForSale value.
                                if (Model.IsForSale)
                                {
                                    claimable = await ApiDataClient.Get<NftListingStellarClaimableResultModel>($"api/nftitems/stellarsaleauth/{Model.NftGuid}/{Model.NumberToBeSold}/{true}");
                                }
                                else
                                {
                                    claimable = await ApiDataClient.Get<NftListingStellarClaimableResultModel>($"api/nftitems/stellarsaleauth/{Model.NftGuid}/{Model.NumberToBeSold}/{false}");
                                }

                                // A null or unsuccessful authorization stops the save and
                                // navigates away with an error toast.
                                if (claimable == null || !claimable.IsSuccess)
                                {
                                    await NavToItem(false);
                                    return;
                                }

                                // With no hash to sign, signing is skipped, but the wallet step is
                                // still marked done and the save continues.
                                if (!string.IsNullOrWhiteSpace(claimable.TransactionForSignHash))
                                {
                                    var trans = string.Empty;

                                    switch (ActiveWallet)
                                    {
                                        case WalletLogin.WalletConnect:
                                            trans = await InteropProcessor.WalletConnectStellarSignAndSubmit(claimable.TransactionForSignHash);
                                            break;
                                        case WalletLogin.Rabet:
                                            trans = await InteropProcessor.RabetSignAndSubmit(claimable.TransactionForSignHash);
                                            break;

                                        case WalletLogin.XBull:
                                            trans = await InteropProcessor.XBullSignAndSubmit(claimable.TransactionForSignHash);
                                            break;

                                        case WalletLogin.Freighter:
                                            trans = await InteropProcessor.FreighterSignAndSubmit(claimable.TransactionForSignHash);
                                            break;
                                    }

                                    // An empty result covers a wallet that returned nothing and
                                    // any ActiveWallet value not matched above; both are treated
                                    // as failure.
                                    if (string.IsNullOrWhiteSpace(trans))
                                    {
                                        await NavToItem(false);
                                        return;
                                    }

                                    // The signed transaction rides on the model so the following
                                    // save request carries it.
                                    Model.StellarClaimableTransaction = trans;
                                }

                                MintSteps.IsWaitingOnWalletConfirmationDone = true;
                                StateHasChanged();
                            }
                        }
                    }

                    MintSteps.IsSavingData = true;
                    StateHasChanged();
                
                    var result = await ApiDataClient.Post<Step5ListingModel, NftListingResultModel>("api/nftitems/saveeditlisting", Model);

                    MintSteps.IsSavingDataDone = true;
                    StateHasChanged();
                    
                    // A null or unsuccessful save result becomes false, which produces the error
                    // toast after navigation.
                    await NavToItem(result != null && result.IsSuccess);
                }
            }
        }
        catch (Exception)
        {
            // Any exception during signing or saving shows this toast and closes the listing modal
            // without navigating.
            await ComponentsProc.ShowToast(ToastType.Error, "An error occured during saving. Please try again.");
            await ModalCompleteListing!.CloseModal();
        }
        finally
        {
            IsSaving = false;
        }
    }

    protected async Task NavToItem(bool? isSuccess)
    {
        // The detail lookup decides the destination URL, and Model.NftGuid is the fallback route
        // when no contract address is known.
        var nftDetail = await ApiDataClient.Get<NftMiniDetailModel>($"api/nftitems/minidetail/{Model.NftGuid}");

        if (ModalItemListed != null)
        {
            await ModalItemListed.CloseModal();
        }

        if (nftDetail == null)
        {
            NavManager.NavigateTo("/");
        }
        else if (!string.IsNullOrWhiteSpace(nftDetail.ContractAddress))
        {
            // A non-blank contract address selects the chain, contract and token route instead of
            // the guid route.
            NavManager.NavigateTo($"/detail/nft/{nftDetail.Chain}/{nftDetail.ContractAddress}/{nftDetail.TokenId}");
        }
        else
        {
            NavManager.NavigateTo($"/detail/nft/{Model.NftGuid}");
        }
        
        // Null means navigate only with no toast; true picks the message from IsForSale, and false
        // shows the error message.
        if (isSuccess.HasValue)
        {
            if (isSuccess.Value)
            {
                string txt;

                if (Model.IsForSale)
                {
                    txt = "Your NFT is saved and listed for sale";
                }
                else
                {
                    txt = "Your NFT is saved but not listed";
                }

                await ComponentsProc.ShowToast(ToastType.Success, txt);
            }
            else
            {
                await ComponentsProc.ShowToast(ToastType.Error, "An error occured during saving. Please try again.");
            }
        }
    }
    
    private async Task ModalCompleteClosed()
    {
        // When the listing modal closes and a wallet is active, the page leaves through
        // NavToItem(false), which shows the error toast.
        if (ActiveWallet.HasValue)
        {
            await NavToItem(false);
        }
    }

    private async Task CloseDeleteConfirm()
    {
        if (ModalDeleteConfirm != null)
        {
            await ModalDeleteConfirm.CloseModal();
        }
    }

    private async Task ShowDeleteNft()
    {
        if (ModalDeleteConfirm != null)
        {
            await ModalDeleteConfirm.OpenModal();
        }
    }

    private async Task DeleteNft()
    {
        // This shares the IsSaving guard with CompleteListing, so a delete cannot start while a
        // save is running, or the reverse.
        if (!IsSaving)
        {
            IsSaving = true;
            try
            {
                // The request sends a null body; the NFT is identified only by the guid in the
                // URL.
                var result = await ApiDataClient.Post<CreateCollectionModel, NftSaveResultModel>($"api/nftitems/delete/{Model.NftGuid}", null);
                // On success the confirm dialog is closed before redirecting to explore; otherwise
                // the dialog stays open with an error toast.
                if (result != null && result.IsSuccess)
                {
                    await ComponentsProc.ShowToast(ToastType.Success, "Your NFT has been deleted");
                    await CloseDeleteConfirm();

                    NavManager.NavigateTo("/explore");
                }
                else
                {
                    await ComponentsProc.ShowToast(ToastType.Error, "Unable to delete your NFT");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared on every exit, including after an exception, so deletion can be
                // attempted again.
                IsSaving = false;
            }
        }
    }

    private async Task AddReservation()
    {
        // The list is created on first use, then an empty Wallet entry is appended each time.
        if (Model.ReservedForBuyers == null)
        {
            Model.ReservedForBuyers = new List<Wallet>();
        }

        Model.ReservedForBuyers.Add(new Wallet());
    }

    private async Task WalletChosen(WalletLogin arg)
    {
        // Setting the wallet before re-entering CompleteListing means the wallet-chooser branch is
        // skipped on the second pass.
        ActiveWallet = arg;
        await ModalWalletChooser.Close();

        await CompleteListing();
    }

    private async Task ListingDurationChange(ChangeEventArgs arg)
    {
        // Only a boolean true value clears Duration; false or any other value leaves the current
        // duration unchanged.
        if (arg.Value is true)
        {
            Model.Duration = string.Empty;
        }
    }
}
