/*
 * Shows one NFT collection's detail page, found by the route's Name, with its recent activity.
 * OnInitializedAsync registers a persisting callback and tries to restore the "datamodel" entry
 * saved during prerendering. If it finds one, it uses it and sets isFromPrerender, so the first
 * OnParametersSetAsync skips a second detail fetch. Otherwise PullData fetches the model. Each
 * OnParametersSetAsync then calls PullActivity, which needs Model's Guid. The favourite toggle and
 * the description expander change only local state, apart from the favourite request itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using LanvaTix.Customer.Web.Client.Business.Processors;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Components.Nft;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;

namespace LanvaTix.Customer.Web.Client.Pages.Detail;

public partial class Collection : PrivezoPageComponent
{
    [Parameter]
    public string Name { get; set; }
    public bool IsShowMoreDescription { get; set; } = false;
    /// <summary>
    /// Multi-chain takes priority over Chain. For example, a single-chain Polygon collection gives
    /// "icon-polygon icon-polygon-color", while a null Model or an unlisted chain gives an empty
    /// string.
    /// </summary>
    public string CurrencyIcon
    {
        get
        {
            var retVal = string.Empty;
            if (Model != null)
            {
                if (Model.IsMultiChain)
                    retVal = "icon-multi-chain-collection"; //multichain
                else
                    switch (Model.Chain)
                    {
                        case Blockchain.Stellar:
                            retVal = "icon-stellar icon-stellar-color";
                            break;
                        case Blockchain.Ethereum:
                            retVal = "icon-eth icon-eth-color";
                            break;
                        case Blockchain.Polygon:
                            retVal = "icon-polygon icon-polygon-color";
                            break;
                        case Blockchain.Mintme:
                            retVal = "icon-lata-minting icon-lata-minting-color";
                            break;
                        default:
                            break;
                    }
            }
            return retVal;
        }
    }
    /// <summary>
    /// The class is added only when IsFavorited is true; a null Model yields an empty string.
    /// </summary>
    public string ItemFavCss => Model?.IsFavorited == true ? "item-favorite--checked" : string.Empty;

    public NftCollectionDetailModel Model { get; set; } = null;
    public List<NftCollectionActivityModel> ModelActivity { get; set; } = null;
    public bool IsLoading { get; set; } = false;
    public string EditUrl { get; set; }
    protected override async Task OnInitializedAsync()
    {
        // The callback is registered before the restore attempt so the model can be written out
        // when prerendering ends. The "datamodel" key must match the one in PersistModel.
        persistingSubscription = ApplicationState.RegisterOnPersisting(PersistModel);
        if (!ApplicationState.TryTakeFromJson<NftCollectionDetailModel>("datamodel", out var dataModel))
            await PullData();
        else
        {
            Model = dataModel;
            isFromPrerender = true;
        }
        await base.OnInitializedAsync();
    }

    private Task PersistModel()
    {
        ApplicationState.PersistAsJson("datamodel", Model);
        return Task.CompletedTask;
    }
    protected override async Task OnParametersSetAsync()
    {
        // Flipping the flag lets only the first parameter set after a restore skip the fetch;
        // later Name changes fetch again.
        if (isFromPrerender)
            isFromPrerender = !isFromPrerender;
        else
            await PullData();

        // Activity is not persisted, so it is fetched on every parameter set, including right
        // after a restore.
        await PullActivity();
        await base.OnParametersSetAsync();
    }
    private async Task PullActivity()
    {
        try
        {
            if (ModelActivity == null)
            {
                StateHasChanged();
            }
            // If Model is null here, the exception is caught and ModelActivity ends up null.
            var requestUrl = $"api/nftcollections/activity/{Model.Guid}";
            ModelActivity = await ApiDataClient.Get<List<NftCollectionActivityModel>>(requestUrl);
            StateHasChanged();
        }
        catch (Exception)
        {
            ModelActivity = null;
        }
    }
    private async Task PullData()
    {
        try
        {
            IsLoading = true;
            StateHasChanged();
            // The name is escaped so that spaces and reserved characters survive the query string;
            // for example, "My Art" becomes "My%20Art".
            var requestUrl = $"api/nftcollections/detail?name={Uri.EscapeDataString(Name)}";
            Model = await ApiDataClient.Get<NftCollectionDetailModel>(requestUrl);
            // A null response sends the user back to the collections list with an error toast, and
            // the return skips setting EditUrl.
            if (Model == null)
            {
                await ComponentsProc.ShowToast(ToastType.Error, "Collection not found");
                NavManager.NavigateTo("/explore/collections");
                return;
            }
            EditUrl = $"/edit/collection/{Model.Url}";
            IsLoading = false;
            StateHasChanged();
        }
        catch (Exception)
        {
            // On a failed request the model is cleared and the loading flag is reset.
            Model = null;
            IsLoading = false;
        }
    }
    private async Task AddFavorite()
    {
        if (Model != null)
        {
            try
            {
                var requestUrl = $"api/nftitems/addfav?id={Model.Guid}";
                var result = await ApiDataClient.Post<ActionResultModel>(requestUrl);
                // The local count changes only after the server reports success. For example, an
                // unfavourited collection with 5 favourites becomes favourited with 6, and
                // toggling it again returns it to 5.
                if (result != null && result.IsSuccess)
                {
                    if (Model.IsFavorited)
                    {
                        Model.IsFavorited = !Model.IsFavorited;
                        Model.Favorites--;
                        return;
                    }
                    Model.IsFavorited = !Model.IsFavorited;
                    Model.Favorites++;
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
    private void DoShowMoreDescription()
    {
        // Each call flips between the short and the full description.
        IsShowMoreDescription = !IsShowMoreDescription;
    }
}
