/*
 * Serves the authorized edit page for one NFT: it loads the NFT's editable fields and the user's
 * collections on the same blockchain, renders a form for alt text, external link, tags and
 * collection, and posts the changes back. OnInitializedAsync fills Model, NftName, CollectionName
 * and Collections. A valid form submit runs CompleteListing, which opens the saving modal,
 * advances the MintSteps flags around the save request, then calls NavToItem to choose the detail
 * URL. The render helpers capture component references into ddlCollection and the modal
 * properties, which the handlers rely on after the first render. The burn flow runs ShowBurnNft,
 * then BurnNft from the confirm modal.
 */
#region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using LanvaTix.Customer.Web.Client.Razor.Components;
    using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
    using LanvaTix.Customer.Web.Client.Shared;
    using LanvaTix.Customer.Web.Shared.Enums;
    using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
    using LanvaTix.Customer.Web.Shared.Models.Create;

#endregion

namespace LanvaTix.Customer.Web.Client.Pages.Create
{
    [Authorize]
    [Layout(typeof(LayoutCreate))]
    [Route("/edit/nft/{ParamNftId}")]
    public class EditNft : PrivezoPageComponent
    {
        /// <summary>
        /// Bound from the {ParamNftId} route segment and inserted unchanged into the API URLs; if
        /// it is empty or whitespace, nothing is loaded and the default empty Model stays in place.
        /// </summary>
        [Parameter] public string ParamNftId { get; set; }
        [Inject] public NavigationManager NavManager { get; set; }

        /// <summary>
        /// Builds a fresh Random on each read and picks between the two paths; Next(0, 2) returns 0
        /// or 1, so the index is always in range for this two-item list.
        /// </summary>
        public string SuccessImagePath
        {
            get
            {
                List<string> images = new List<string>
                {
                    "/img/internal/success-message-v1.png",
                    "/img/internal/success-message-v2.png"
                };
                Random rnd = new Random();
                int selectedIndex = rnd.Next(0, images.Count);
                return images[selectedIndex];
            }
        }

        /// <summary>
        /// Replaced by a new instance on every save so that flags from an earlier attempt do not
        /// carry over; RenderSavingModal reads IsSavingDataCss from it to style the step row.
        /// </summary>
        public MintSteps MintSteps { get; set; } = new MintSteps();

        public bool IsExistingCollectionSelected { get; set; }

        /// <summary>
        /// Assigned by the reference capture in RenderFormControls, so it is null until the first
        /// render; ChooseCollection is reached only from a dropdown item click, and by then the
        /// reference has been captured.
        /// </summary>
        public PrivezoDropDownMenu ddlCollection { get; set; }

        /// <summary>
        /// Captured in RenderSavingModal; CompleteListing skips the whole save when this is still
        /// null.
        /// </summary>
        public PrivezoModalBare ModalCompleteListing { get; set; }

        public PrivezoModalBare ModalItemListed { get; set; }

        public PrivezoModalBare ModalDeleteConfirm { get; set; }

        /// <summary>
        /// Serves as both the form model and the save payload; it is replaced wholesale by the API
        /// result on load.
        /// </summary>
        public EditSingleModel Model { get; set; } = new EditSingleModel();

        public List<NftCollectionPickerModel> Collections { get; set; } = new List<NftCollectionPickerModel>();

        private List<string> SelectedTags { get; set; }

        /// <summary>
        /// Copied from Model once at load, so the heading keeps showing the original name and
        /// collection even after ChooseCollection changes Model.CollectionName.
        /// </summary>
        public string NftName { get; set; }
        public string CollectionName { get; set; }

        protected override async Task OnInitializedAsync()
        {
            if (!string.IsNullOrWhiteSpace(ParamNftId))
            {
                // A null result, for example an unknown id, leads to the redirect below, and the
                // collection list is never requested.
                this.Model = await ApiDataClient.Get<EditSingleModel>($"api/nftitems/getedit/{ParamNftId}");
                if (Model == null)
                {
                    NavManager.NavigateTo("/explore");
                }
                else
                {
                    NftName = Model.NftName;
                    CollectionName = Model.CollectionName;

                    // The Blockchain enum is sent as its integer value, so only collections on the
                    // NFT's own chain are offered in the picker.
                    var urlCollections = $"api/nftcollections/mypick/{(int)Model.Blockchain}";

                    Collections = await ApiDataClient.Get<List<NftCollectionPickerModel>>(urlCollections);
                    // A null list from the API leaves the page in place with an empty dropdown;
                    // only a non-null empty list redirects to /explore.
                    if (Collections != null)
                    {
                        if (!Collections.Any())
                        {
                            NavManager.NavigateTo("/explore");
                        }
                    }
                }
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Writes both the id and the display name into Model; the dropdown's Text is bound to
        /// Model.CollectionName, so it shows the new name on the next render. ToggleMenu then
        /// closes the open menu.
        /// </summary>
        private async Task ChooseCollection(int Id, string name)
        {
            Model.CollectionId = Id;
            Model.CollectionName = name;
            IsExistingCollectionSelected = true;
            await ddlCollection.ToggleMenu();
        }

        /// <summary>
        /// Runs from the form's OnValidSubmit. IsSaving blocks a second submit while one is in
        /// flight, and it is reset on the normal path and in the catch.
        /// </summary>
        private async Task CompleteListing()
        {
            try
            {
                if (!IsSaving)
                {
                    IsSaving = true;

                    if (ModalCompleteListing != null)
                    {
                        // The modal is opened before the request so the user sees progress;
                        // StateHasChanged forces a render at each step because the flags change
                        // between awaits.
                        await ModalCompleteListing.OpenModal();

                        MintSteps = new MintSteps();
                        this.MintSteps.IsSavingData = true;
                        StateHasChanged();

                        var saveResult = await ApiDataClient.Post<EditSingleModel, NftSaveResultModel>("api/nftitems/saveedit", Model);
                        // This is set whether or not the save returned a result, so the step shows
                        // as finished even when an error toast follows.
                        this.MintSteps.IsSavingDataDone = true;
                        StateHasChanged();

                        if (saveResult != null)
                        {
                            // NavToItem builds its request from Model.Guid, so the id returned by
                            // the save must be stored before the call.
                            Model.Guid = saveResult.NftGuiId;
                            await this.NavToItem();
                        }
                        else
                        {
                            this.ComponentsProc.ShowToast(ToastType.Error, "An error occured during saving. Please try again.");
                        }
                    }

                    IsSaving = false;
                }
            }
            catch (Exception)
            {
                IsSaving = false;
                this.ComponentsProc.ShowToast(ToastType.Error, "An error occured during saving. Please try again.");
            }
        }

        /// <summary>
        /// Used both after a save and by the Cancel button. It fetches a mini detail by Model.Guid
        /// to choose the destination. Mintme NFTs, NFTs with IsLataMinting set, and NFTs whose mint
        /// is still processing go to the guid-based URL; all others go to the chain/contract/token
        /// URL. For example, Chain "X", ContractAddress "Y" and TokenId 5 yield /detail/nft/X/Y/5.
        /// </summary>
        private async Task NavToItem()
        {
            var nftDetail = await ApiDataClient.Get<NftMiniDetailModel>($"api/nftitems/minidetail/{Model.Guid}");

            if (ModalItemListed != null)
            {
                await ModalItemListed.CloseModal();
            }

            // Without detail data neither URL form can be built, so the user is sent to the home
            // page.
            if (nftDetail == null)
            {
                NavManager.NavigateTo("/");
                return;
            }

            if (Model.Blockchain == Blockchain.Mintme || Model.IsLataMinting || nftDetail.IsMintProcessing)
            {
                NavManager.NavigateTo("/detail/nft/" + Model.Guid);
            }
            else
            {
                NavManager.NavigateTo($"/detail/nft/{nftDetail.Chain}/{nftDetail.ContractAddress}/{nftDetail.TokenId}");
            }
        }

        private async Task ModalCompleteClosed()
        {
            NavManager.NavigateTo("/explore");
        }

        /// <summary>
        /// Only opens the confirmation modal; the burn request itself is sent from that modal's
        /// button through BurnNft.
        /// </summary>
        private async Task ShowBurnNft()
        {
            if (ModalBurnConfirm != null)
            {
                await ModalBurnConfirm.OpenModal();
            }
        }
        /// <summary>
        /// Guarded by IsSaving like the save. The finally block releases the guard on every exit,
        /// including the early return when Model.IsCanBurn is false.
        /// </summary>
        private async Task BurnNft()
        {
            if (!IsSaving)
            {
                this.IsSaving = true;
                try
                {
                    if (!Model.IsCanBurn)
                    {
                        await ComponentsProc.ShowToast(ToastType.Warning, "You cannot burn this NFT");
                        return;
                    }

                    // The burn request carries no body; the NFT is identified only by Model.Guid
                    // in the path.
                    await ApiDataClient.Post<NftBurnRequestModel>($"api/nftitems/burnrequest/{Model.Guid}");

                    ComponentsProc.ShowToast(ToastType.Error, "Unable to delete your NFT");
                    return;
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsSaving = false;
                }
            }
        }

        public PrivezoModalBare ModalBurnConfirm { get; set; }
        /// <summary>
        /// Closes the burn confirmation modal without sending a request; it is wired to the modal's
        /// Cancel button.
        /// </summary>
        private async Task CloseBurnConfirm()
        {
            if (ModalBurnConfirm != null)
            {
                await ModalBurnConfirm.CloseModal();
            }
        }

        /// <summary>
        /// Builds the page by hand: the title, a page-class component, the static background
        /// markup, then the edit form, the saving modal and the burn modal. Each frame gets a
        /// literal sequence number that is not reused within a builder, so Blazor's diff can match
        /// frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, "Edit NFT | ");
                title.AddContent(3, Localizer["PageTitle"]);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\n\n");

            builder.OpenComponent<PageClassComponent>(5);
            builder.AddAttribute(6, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\n\n\n");

            builder.AddMarkupContent(8, "<div class=\"body-bg-wrapper body-bg--v1\"><div class=\"body-bg-swirls-top-left\"></div>\n    \n    <div class=\"body-bg-swirls-bottom-right\"></div>\n    \n    <div class=\"body-bg-wave-bottom-right\"></div></div>\n\n\n");

            RenderEditSection(builder);
            builder.AddMarkupContent(84, "\n\n\n");

            RenderSavingModal(builder);
            builder.AddMarkupContent(94, "\n");

            RenderBurnModal(builder);
        }

        /// <summary>
        /// The heading shows the names captured at load time. PrivezoForm receives Model and routes
        /// its valid submit to CompleteListing, and the fields come from RenderFormControls through
        /// the Controls fragment.
        /// </summary>
        private void RenderEditSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(9, "section");
            builder.AddAttribute(10, "class", "main-container-body");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "container");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "row");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-12 section-title section-title--v3");
            builder.OpenElement(17, "h1");
            builder.AddAttribute(18, "class", "section-title-main type--secondary");
            builder.AddMarkupContent(19, "\n            Editing\n            ");
            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "type--theme-primary");
            builder.AddContent(22, NftName);
            builder.CloseElement();
            builder.AddMarkupContent(23, " currently in\n            ");
            builder.OpenElement(24, "span");
            builder.AddAttribute(25, "class", "type--primary");
            builder.AddContent(26, CollectionName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n\n");

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "row justify-content-center");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col-12");
            builder.OpenComponent<PrivezoForm>(32);
            builder.AddAttribute(33, "Model", Model);
            builder.AddAttribute(34, "OnValidSubmit", EventCallback.Factory.Create(this, CompleteListing));
            builder.AddAttribute(35, "class", "needs-validation create-journey-form create-item-form--v1");
            builder.AddAttribute(36, "Controls", (RenderFragment)RenderFormControls);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each PrivezoInput gets a Value, ValueChanged and ValueExpression trio, which is Blazor's
        /// two-way binding shape. The callback writes the edited text back into Model, and the
        /// expression identifies the bound field for validation.
        /// </summary>
        private void RenderFormControls(RenderTreeBuilder builder)
        {
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "content");

            builder.OpenComponent<PrivezoInput<string>>(39);
            builder.AddAttribute(40, "ControlType", ControlType.Text);
            builder.AddAttribute(41, "Placeholder", "");
            builder.AddAttribute(42, "MaxLength", "255");
            builder.AddAttribute(43, "Value", Model.NftAltText);
            builder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.NftAltText = value));
            builder.AddAttribute(45, "ValueExpression", (Expression<Func<string>>)(() => Model.NftAltText));
            builder.AddAttribute(46, "Label", (RenderFragment)(label =>
                label.AddMarkupContent(47, "\n        Alternative Text\n    ")));
            builder.AddAttribute(48, "LabelDescription", (RenderFragment)(description =>
                description.AddMarkupContent(49, "<span class=\"item-description\">\n            Text that will be used in VoiceOver for\n            people with disabilities. Do not start the description with the\n            word “image”.\n        </span>")));
            builder.CloseComponent();
            builder.AddMarkupContent(50, "\n");

            builder.OpenComponent<PrivezoInput<string>>(51);
            builder.AddAttribute(52, "ControlType", ControlType.Text);
            builder.AddAttribute(53, "Placeholder", "https://mywebsite.com");
            builder.AddAttribute(54, "Value", Model.NftExternalLink);
            builder.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.NftExternalLink = value));
            builder.AddAttribute(56, "ValueExpression", (Expression<Func<string>>)(() => Model.NftExternalLink));
            builder.AddAttribute(57, "Label", (RenderFragment)(label =>
                label.AddMarkupContent(58, "\n        Your External Link\n    ")));
            builder.AddAttribute(59, "LabelDescription", (RenderFragment)(description =>
                description.AddMarkupContent(60, "<span class=\"item-description\">\n            Link to your own webpage with more\n            details.\n        </span>")));
            builder.CloseComponent();
            builder.AddMarkupContent(61, "\n\n");

            builder.OpenComponent<PrivezoTagify>(62);
            // TagsChanged replaces Model.NftTags with the list the tag component reports, rather
            // than editing the existing list in place.
            builder.AddAttribute(63, "Tags", Model.NftTags);
            builder.AddAttribute(64, "TagsChanged", EventCallback.Factory.Create<List<string>>(this, value => Model.NftTags = value));
            builder.AddAttribute(65, "Label", (RenderFragment)(label =>
            {
                label.AddMarkupContent(66, "\n        Tags");
                label.AddMarkupContent(67, "<span>(max: 20)</span>");
            }));
            builder.AddAttribute(68, "LabelDescription", (RenderFragment)(description =>
                description.AddMarkupContent(69, "\n        Apply tags to help people find your NFT. Create a new one and press enter\n    ")));
            builder.CloseComponent();
            builder.AddMarkupContent(70, "\n\n\n");

            // The collection dropdown (numbers 115-125): one item per collection, each calling ChooseCollection.
            builder.OpenElement(115, "div");
            builder.AddAttribute(116, "class", "single-item");
            builder.AddMarkupContent(117, "<div class=\"item-title-wrapper\"><label class=\"form-label item-title\">Collection</label></div>");
            builder.OpenComponent<PrivezoDropDownMenu>(118);
            builder.AddAttribute(119, "Text", Model.CollectionName);
            builder.AddAttribute(120, "DropDownMenu", (RenderFragment)(menu =>
            {
                // The null fallback keeps the loop from throwing when the collections request
                // returned null; the menu simply renders with no items.
                foreach (var collection in Collections ?? new List<NftCollectionPickerModel>())
                {
                    menu.OpenComponent<PrivezoDropDownItem>(121);
                    // The foreach variable is fresh for each iteration, so every item's click
                    // handler passes its own collection's id and name.
                    menu.AddAttribute(122, "OnClick", EventCallback.Factory.Create(this, () => ChooseCollection(collection.Id, collection.Name)));
                    menu.AddAttribute(123, "ChildContent", (RenderFragment)(item => item.AddContent(124, collection.Name)));
                    menu.CloseComponent();
                }
            }));
            builder.AddComponentReferenceCapture(125, value => ddlCollection = (PrivezoDropDownMenu)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(71, "footer");
            builder.AddAttribute(72, "class", "form-footer");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "button-group");

            builder.OpenComponent<PrivezoButton>(75);
            builder.AddAttribute(76, "Theme", Theme.Outline);
            builder.AddAttribute(77, "Text", "Cancel");
            // Cancel leaves through the same navigation as a successful save, so the user lands on
            // the item's detail page without anything being posted.
            builder.AddAttribute(78, "OnClick", EventCallback.Factory.Create(this, NavToItem));
            builder.CloseComponent();
            builder.AddMarkupContent(79, "\n        ");

            builder.OpenComponent<PrivezoButton>(80);
            builder.AddAttribute(81, "Theme", Theme.Primary);
            builder.AddAttribute(82, "Text", "Save");
            builder.AddAttribute(83, "IsSubmit", true);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// A single step row whose CSS comes from MintSteps.IsSavingDataCss, so it re-renders as
        /// CompleteListing flips IsSavingData and IsSavingDataDone.
        /// </summary>
        private void RenderSavingModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PrivezoModalBare>(85);
            builder.AddAttribute(86, "Title", "Editing Your NFT");
            builder.AddAttribute(87, "AddCss", "modal--complete-listing");
            builder.AddAttribute(88, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(89, "div");
                body.AddAttribute(90, "class", "single-item approve-token " + MintSteps.IsSavingDataCss);
                body.AddMarkupContent(91, "<div class=\"item-number\"><div class=\"circle-loader\"><svg class=\"circular\" viewBox=\"25 25 50 50\"><circle class=\"path\" cx=\"50\" cy=\"50\" r=\"20\" stroke-miterlimit=\"10\"></circle></svg></div>\n            \n            <i class=\"icon icon-check\"></i></div>\n        ");
                body.AddMarkupContent(92, "<div class=\"text-content\"><div class=\"title\">Saving your data</div>\n            <div class=\"sub-title\">\n                The information you entered is being sent to our servers for processing.\n            </div></div>");
                body.CloseElement();
            }));
            // This capture is what makes ModalCompleteListing non-null; until it runs,
            // CompleteListing does nothing but reset IsSaving.
            builder.AddComponentReferenceCapture(93, value => ModalCompleteListing = (PrivezoModalBare)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the confirmation modal with a danger button that calls BurnNft and a Cancel
        /// button that calls CloseBurnConfirm. The reference captured here lets ShowBurnNft open
        /// it.
        /// </summary>
        private void RenderBurnModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PrivezoModalBare>(95);
            builder.AddAttribute(96, "Title", "NFT Burn Confirmation");
            builder.AddAttribute(97, "AddCss", "modal--complete-listing");
            builder.AddAttribute(98, "Body", (RenderFragment)(body =>
                body.AddMarkupContent(99, "<div class=\"text-content text-center\"><div class=\"title\">Confirm your burn request</div>\n        <div class=\"sub-title\">\n            Are you sure that you want to burn this NFT?\n            <p>\n                This CANNOT be undone\n            </p></div></div>")));
            builder.AddAttribute(100, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(101, "div");
                footer.AddAttribute(102, "class", "button-group");

                footer.OpenElement(103, "button");
                footer.AddAttribute(104, "class", "btn btn--icon btn--danger");
                footer.AddAttribute(105, "type", "button");
                // The MouseEventArgs overload is used because this is a plain HTML button's
                // onclick rather than a PrivezoButton; BurnNft ignores the event arguments.
                footer.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BurnNft));
                footer.AddMarkupContent(107, "<i class=\"icon icon-bucket-2\"></i>\n                ");
                footer.AddMarkupContent(108, "<span class=\"btn-text\">Burn My NFT</span>");
                footer.CloseElement();
                footer.AddMarkupContent(109, "\n            ");

                footer.OpenComponent<PrivezoButton>(110);
                footer.AddAttribute(111, "Theme", Theme.Outline);
                footer.AddAttribute(112, "Text", "Cancel");
                footer.AddAttribute(113, "OnClick", EventCallback.Factory.Create(this, CloseBurnConfirm));
                footer.CloseComponent();

                footer.CloseElement();
            }));
            builder.AddComponentReferenceCapture(114, value => ModalBurnConfirm = (PrivezoModalBare)value);
            builder.CloseComponent();
        }
    }
}
