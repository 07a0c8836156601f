/*
 * A Blazor page that takes a user through creating a new NFT collection or editing an existing
 * one, in two steps. Step 2 picks the chain and step 3 fills in the collection details. The route
 * decides the starting point: an edit URL loads a saved model, a chain name skips straight to the
 * details, and otherwise the chain choice comes first. The whole CreateCollectionModel is the
 * state shared by all handlers, and the hand-written render tree reads it on every render. On a
 * valid submit the model is posted to the API, with two modals showing progress and then the
 * result.
 */
using System.Linq.Expressions;
using Humanizer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using LanvaTix.Customer.Web.Client.Business.Processors;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using LanvaTix.Customer.Web.Client.Shared;
using LanvaTix.Customer.Web.Shared.Attributes;
using LanvaTix.Customer.Web.Shared.Enums;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Nfts;
using LanvaTix.Customer.Web.Shared.Models.Create;
using Syncfusion.Blazor.Inputs;
using Blockchain = LanvaTix.Customer.Web.Shared.Enums.Blockchain;

namespace LanvaTix.Customer.Web.Client.Pages.Create;

// Three routes reach this page. The plain route starts at the chain step, the chain route fills
// ParamChainName, and the edit route fills CollectionEditUrl. OnInitializedAsync checks
// CollectionEditUrl first, so it takes precedence over a chain name.
[Microsoft.AspNetCore.Authorization.Authorize]
[Route("/create/collection")]
[Route("/create/collection/{ParamChainName}")]
[Route("/edit/collection/{CollectionEditUrl}")]
[Layout(typeof(LayoutCreate))]
#nullable enable
public class Collection : PrivezoPageComponent
{
	[Parameter]
	public string? ParamChainName { get; set; }
	[Parameter]
	public string? CollectionEditUrl { get; set; }
       
	/// <summary>
	/// CurrentStep starts at 2 because this page only has steps 2 (chain) and 3 (details).
	/// BuildRenderTree picks a section by this value, and SaveDetails posts the whole object, Step1
	/// included, not only the form-bound Step3.
	/// </summary>
	public CreateCollectionModel Model { get; set; } = new CreateCollectionModel() { CurrentStep = 2 };
	/// <summary>
	/// SaveDetails replaces this with a fresh instance on every save, so done flags from an earlier
	/// attempt never carry over into the progress modal.
	/// </summary>
	public MintSteps MintSteps { get; set; } = new();
	[Inject]
	public NavigationManager NavManager { get; set; }
	/// <summary>
	/// Set by the component reference capture in BuildDetailsForm, so it stays null until the
	/// details step has rendered once.
	/// </summary>
	public PrivezoLoadingInput? LoadingInputCollection { get; set; }
	public PrivezoModalBare? ModalItemListed { get; set; }
	private PrivezoModalBare? ModalUploading { get; set; }
	/// <summary>
	/// Cleared when the page is entered with a chain name or an edit URL. In those cases the user
	/// lands directly on step 3 and has no step 2 to go back to.
	/// </summary>
	public bool IsBreadcrumbsNeeded { get; set; } = true;
	public bool IsEditMode { get; set; } = false;

	private SfUploader? sfUploaderCoverImage { get; set; }
	public SfUploader? sfUploaderAvatar { get; set; }
	
	#region SelectList

	private List<string> SelectedTags { get; set; }
	
	#endregion

	/// <summary>
	/// Builds a number format with a currency suffix taken from the selected chain. For example,
	/// MultiChain gives "###.####### ETH" and Polygon gives "###.####### MATIC", while any other
	/// chain value returns the bare pattern with no suffix.
	/// </summary>
	private string CurrencyFormat
	{
		get
		{
			var defaultString = "###.#######";

			if (Model.Step1.Blockchain is Blockchain.Stellar)
				defaultString += " XLM";
			else if (Model.Step1.Blockchain is Blockchain.Ethereum)
				defaultString += " ETH";
			else if (Model.Step1.Blockchain is Blockchain.Polygon)
				defaultString += " MATIC";
			else if (Model.Step1.Blockchain is Blockchain.MultiChain)
				defaultString += " ETH";

			return defaultString;
		}
	}

	public ElementReference divUploadAvatar { get; set; }
	
	/// <summary>
	/// Filled once after the first render from the profile wallet check. Each flag is handed to its
	/// chain tile as IsSignedIn.
	/// </summary>
	public bool IsSignedInEthereum { get; set; }
	public bool IsSignedInStellar { get; set; }
	public bool IsSignedInPolygon { get; set; }
	
	#region Complete Listing

	public PrivezoModalBare? ModalCompleteListing { get; set; }
	
	#endregion
	
	/// <summary>
	/// Captured during rendering so the custom upload buttons can open the matching file picker
	/// through DoClick.
	/// </summary>
	public PrivezoUpload? UploadCoverImage { get; set; }
	public PrivezoUpload? UploadAvatarImage { get; set; }
	 
	/// <summary>
	/// Runs before the first render and sets the mode and the starting step. The wallet lookup is
	/// left to OnAfterRenderAsync so it does not delay this setup.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		if (!string.IsNullOrWhiteSpace(CollectionEditUrl))
		{
			IsEditMode = true;
			IsBreadcrumbsNeeded = false;
			// A null result leaves the default Model in place while navigation completes, since the
			// render code reads Model.CurrentStep without a null check.
			var model = await ApiDataClient.Get<CreateCollectionModel>($"api/nftcollections/getedit/{CollectionEditUrl}");
			// An unknown or unreadable edit URL sends the user back to the collections list rather
			// than showing an empty edit form.
			if (model == null)
			{
				NavManager.NavigateTo("/explore/collections");
			}
			else
			{
				Model = model;
				// Edit mode always opens on the details step, because the chain of a saved
				// collection is not chosen again here.
				Model.CurrentStep = 3;
				// The loaded URL belongs to this collection already, so it starts as valid.
				// Without this the URL validation would block the submit until the user retyped
				// the URL.
				Model.Step3.IsUrlAvailable = true;
			}
		}
		else
		{
			// Parsing ignores case, so "stellar" or "STELLAR" both match Blockchain.Stellar. A
			// name that does not parse leaves the page on step 2 with breadcrumbs, just like the
			// plain create route.
			if (!string.IsNullOrWhiteSpace(ParamChainName) && Enum.TryParse(ParamChainName, true, out Blockchain chain) && Model != null)
			{
				IsBreadcrumbsNeeded = false;
				Model.CurrentStep = 3;
				
				// MultiChain is stored as a flag rather than as the chosen Blockchain, which keeps
				// Step1.Blockchain at its existing value for multi-chain collections.
				if (chain == Blockchain.MultiChain)
				{
					Model.Step1.IsMultiChain = true;
				}
				else
				{
					Model.Step1.IsMultiChain = false;
					Model.Step1.Blockchain = chain;
				}
			}
		}
		
		await base.OnInitializedAsync();
	}
	
	/// <summary>
	/// The wallet status is fetched only on the first render. A null response leaves all three
	/// sign-in flags false.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			var connectedWallets = (await ApiDataClient.Get<ConnectedChainsModel>("api/profile/iswallets"));
			if (connectedWallets is not null)
			{
				IsSignedInEthereum = connectedWallets.IsEthereum;
				IsSignedInPolygon = connectedWallets.IsPolygon;
				IsSignedInStellar = connectedWallets.IsStellar;
			}

			// A change made inside OnAfterRenderAsync does not trigger a render by itself. This
			// call makes the chain tiles show the sign-in state that was just loaded.
			StateHasChanged();
		}
		
		await base.OnAfterRenderAsync(firstRender);
	}
	
	/// <summary>
	/// Invoked by a chain tile. It records the chain and moves from step 2 to step 3, then scrolls
	/// to the top because the details form replaces the tiles in the same place.
	/// </summary>
	private async Task ChooseChain(Blockchain chain)
	{
		if (Model != null)
		{
			Model.Step1.Blockchain = chain;
			Model.CurrentStep += 1;
		}

		await InteropProcessor.ScrollToTop();
	}

	/// <summary>
	/// Bound as the form's OnValidSubmit, so it runs only after Step3 passes validation. IsSaving
	/// guards against a second submit while a save is in flight.
	/// </summary>
	private async Task SaveDetails()
	{
		try
		{
			if (!IsSaving)
			{
				IsSaving = true;
				// The whole save depends on the progress modal reference. If it has not been
				// captured yet, the method only resets IsSaving and posts nothing.
				if (ModalCompleteListing != null)
				{
					await ModalCompleteListing.OpenModal(false);
					// A fresh MintSteps with IsSavingData set gives the modal body its in-progress
					// CSS before the request starts. StateHasChanged pushes that state out before
					// the await.
					MintSteps = new MintSteps();
					MintSteps.IsSavingData = true;
					
					StateHasChanged();

					CollectionSaveResultModel? completed;

					// Edit mode posts to the saveedit endpoint and create mode posts to save. Both
					// send the full Model and expect a CollectionSaveResultModel back.
					if (IsEditMode)
					{
						completed = await ApiDataClient.Post<CreateCollectionModel, CollectionSaveResultModel>("api/nftcollections/saveedit", Model);
					}
					else
					{
						completed = await ApiDataClient.Post<CreateCollectionModel, CollectionSaveResultModel>("api/nftcollections/save", Model);
					}
				
					// The step is marked done whether or not the server reported success. A failed
					// save closes the progress modal and shows the error, with IsSaving cleared so
					// the user can retry.
					MintSteps.IsSavingDataDone = true;
					StateHasChanged();

					// A null response counts as a failure just like IsSuccess false. On success
					// the method returns before IsSaving is reset, so the flag stays set while the
					// success modal is shown.
					if (completed != null && completed.IsSuccess)
					{
						await CompletedListing();
						return;
					}

					await ModalCompleteListing.CloseModal();
					await ShowMintError();
				}
			
				// Reached after a failed save or when the modal reference is missing. Clearing the
				// flag here lets the user submit again.
				IsSaving = false;
			}
		}
		catch (Exception)
		{
			IsSaving = false;
			await ShowMintError();
		}
	}

	/// <summary>
	/// Swaps the progress modal for the success modal. The success modal's close and button
	/// handlers then navigate away.
	/// </summary>
	private async Task CompletedListing()
	{
		if (ModalItemListed != null)
		{
			await ModalCompleteListing.CloseModal();
			await ModalItemListed.OpenModal(false);
		}
	}
	
	/// <summary>
	/// Shows a single generic error toast for every save failure, whatever caused it.
	/// </summary>
	private async Task ShowMintError()
	{
		ComponentsProc.ShowToast(ToastType.Error, "An error occured during collection creation. Please try again.");
	}
	
	#region Tagify

	private void OnGetTags(List<string> tagifyDatas)
	{
		SelectedTags = tagifyDatas;
	}
	
	/// <summary>
	/// Replaces the whole tag list on Step3 with the list that was passed in.
	/// </summary>
	private void SelectNftTags(List<string> tags)
	{
		Model.Step3.Tags = tags;
	}
	
	#endregion
	
	#region Nav Steps
	
	/// <summary>
	/// A parameterless overload, so it can be bound as a click callback and as a PrivezoButton
	/// OnClick. It always goes to the collection detail page.
	/// </summary>
	private async Task NavToItem()
	{
		await NavToItem(false);
	}

	/// <summary>
	/// Closes the success modal first if it exists, then navigates. isCreate true goes to the
	/// single NFT creation page. Otherwise it opens the collection's page, built from
	/// Step3.CollectionUrl, for example /detail/collection/my-set.
	/// </summary>
	private async Task NavToItem(bool isCreate)
	{
		if (ModalItemListed != null)
		{
			await ModalItemListed.CloseModal();
		}

		if (isCreate)
		{
			NavManager.NavigateTo("/create/single");
		}
		else
		{
			NavManager.NavigateTo($"/detail/collection/{Model.Step3.CollectionUrl}");
		}
	}
	
	private async Task NavToCreate()
	{
		await NavToItem(true);
	}
	
	/// <summary>
	/// The back arrow in the breadcrumbs. On step 2 it leaves for /create, because this page has no
	/// step 1. On step 3 it drops back to step 2.
	/// </summary>
	private async Task ReduceStepArrow()
	{
		if (Model.CurrentStep == 2)
		{
			NavManager.NavigateTo("/create");
		}
		else
		{
			Model.CurrentStep -= 1;	
		}
	}
	
	/// <summary>
	/// Wired to the success modal's OnAfterClose, so closing that modal in any way ends on the
	/// collections list.
	/// </summary>
	private async Task ModalCompleteClosed()
	{
		NavManager.NavigateTo("/explore/collections");
	}
	
	#endregion
	
	#region Select Chain 

	/// <summary>
	/// Only clears the multi-chain flag and does not change the step. On the next render
	/// BuildChainStep shows the three chain tiles in place of the single-or-multi question.
	/// </summary>
	private void ChooseSingleChain()
	{	
		if (Model?.Step1 != null)
		{
			Model.Step1.IsMultiChain = false;
		}
	}
	
	/// <summary>
	/// Choosing multi-chain skips the tile choice and goes directly to step 3. No Blockchain is set
	/// in this case.
	/// </summary>
	private async Task ChooseMultichain()
	{
		if (Model?.Step1 != null)
		{
			Model.Step1.IsMultiChain = true;
			Model.CurrentStep += 1;
		}
		await InteropProcessor.ScrollToTop();
	}

	#endregion
	
	#region Step 3 Actions
	
	/// <summary>
	/// Called by PrivezoLoadingInput once its trigger fires. IsUrlAvailable has three states: null
	/// means not checked or invalid, false means taken or the check failed, and true means free.
	/// </summary>
	private async Task CheckUrlDo()
	{
		try
		{
			// A URL that fails the username rule never reaches the API. Setting null marks it as
			// unchecked instead of taken.
			if (!StringProcessor.IsValidUsername(Model.Step3.CollectionUrlToCheck))
			{
				Model.Step3.IsUrlAvailable = null;
				return;
			}

			// The URL goes into the query string exactly as typed, and it has already passed the
			// username check above.
			var checkIt = await ApiDataClient.Get<SingleResultModel>($"api/nftcollections/isurlavailable?url={Model.Step3.CollectionUrlToCheck}");
			// A missing or failed response is treated as unavailable, so submitting is blocked
			// until a check succeeds.
			if (checkIt == null || !checkIt.IsSuccess)
			{
				Model.Step3.IsUrlAvailable = false;
				return;
			}
			
			// SingleBool carries the server's answer, where true means the URL is free.
			Model.Step3.IsUrlAvailable = checkIt.SingleBool;
		}
		catch (Exception)
		{
			Model.Step3.IsUrlAvailable = null;
		}
		finally
		{
			// The finally block clears the loading spinner on every path, including the early
			// returns and the catch.
			Model.Step3.IsCheckingUrl = false;
		}
	}
	
	/// <summary>
	/// Runs on every keystroke. It copies the text into CollectionUrlToCheck, which is a separate
	/// field from CollectionUrl (that one is bound on change). Blank input starts no check and
	/// keeps the last availability value.
	/// </summary>
	private async Task CheckUrlTrigger(ChangeEventArgs arg)
	{
		if (arg != null && arg.Value is string)
		{
			Model.Step3.CollectionUrlToCheck = (string)arg.Value;
			if (!string.IsNullOrWhiteSpace(Model.Step3.CollectionUrlToCheck))
			{
				// Trigger goes through the loading input, which later calls CheckUrlDo through
				// OnActionNeeded. It relies on the captured reference, which exists once the
				// details form has rendered.
				await LoadingInputCollection.Trigger();
			}
		}
	}
	
	/// <summary>
	/// Shares IsSaving with SaveDetails, so a delete cannot run alongside a save or another delete.
	/// </summary>
	private async Task DeleteCollection()
	{
		if (!IsSaving)
		{
			IsSaving = true;
			try
			{
				// The check is done on the client with IsCanDelete from the loaded model, before
				// any request is sent.
				if (!Model.IsCanDelete)
				{
					await ComponentsProc.ShowToast(ToastType.Warning, "Collections containing NFTs cannot be deleted");
					return;
				}
				
				// The delete targets Model.OriginalUrl, not the editable CollectionUrl field, and
				// posts no body. Only a success result shows the toast and leaves the page.
				var completed = await ApiDataClient.Post<CreateCollectionModel, CollectionSaveResultModel>($"api/nftcollections/delete/{Model.OriginalUrl}", null);
				if (completed != null && completed.IsSuccess)
				{
					await ComponentsProc.ShowToast(ToastType.Success, "Your collection has been deleted");
					NavManager.NavigateTo("/explore/collections");
				}
				else
				{
					ComponentsProc.ShowToast(ToastType.Error, "Unable to delete your collection");
				}
			}
			catch (Exception)
			{}
			finally
			{
				// The finally block releases the flag on every path, including the early return
				// for collections that cannot be deleted and the empty catch.
				IsSaving = false;
			}
		}
	}
	
	#endregion

	#region Rendering

	/// <summary>
	/// Builds the page by hand with RenderTreeBuilder. Each sequence number is a fixed constant for
	/// its place in the code, so the diff can match the same frames between renders. Only the
	/// CurrentStep values 2 and 3 render a section, while the modals are always built.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// The edit title is a fixed string, while the create title comes from the localizer. Both
		// are followed by the localized PageTitle suffix.
		string title = IsEditMode ? "Edit Collection" : Localizer["CreateCollection"];

		builder.OpenComponent<PageTitle>(0);
		builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
		{
			titleBuilder.AddContent(2, title);
			titleBuilder.AddContent(3, " | ");
			titleBuilder.AddContent(4, Localizer["PageTitle"]);
		}));
		builder.CloseComponent();
		builder.AddMarkupContent(5, "\n\n");
		builder.OpenComponent<PageClassComponent>(6);
		builder.AddAttribute(7, "CssClass", "");
		builder.CloseComponent();
		builder.AddMarkupContent(8, "\n\n\n");
		builder.AddMarkupContent(9, "<div class=\"body-bg-wrapper body-bg--v1\"><div class=\"body-bg-swirls-top-left\"></div>\n    \n    <div class=\"body-bg-swirls-bottom-right\"></div>\n    \n    <div class=\"body-bg-wave-bottom-right\"></div></div>");

		if (IsBreadcrumbsNeeded)
		{
			BuildBreadcrumbs(builder);
		}

		if (Model.CurrentStep == 2)
		{
			BuildChainStep(builder);
		}

		if (Model.CurrentStep == 3)
		{
			BuildDetailsStep(builder);
		}

		// The modals are rendered on every step so their references exist before SaveDetails or
		// CompletedListing need them.
		BuildModals(builder);
	}

	/// <summary>
	/// Marks a breadcrumb as current or done by comparing it with CurrentStep. For example, on step
	/// 3, BreadcrumbCss(2) gives "breadcrumb-list-item  progress--done" and BreadcrumbCss(3) gives
	/// "breadcrumb-list-item progress--current ".
	/// </summary>
	private string BreadcrumbCss(int step)
	{
		return $"breadcrumb-list-item {(Model.CurrentStep == step ? "progress--current" : string.Empty)} {(Model.CurrentStep > step ? "progress--done" : string.Empty)}";
	}

	/// <summary>
	/// Draws the back arrow and the step 2 and step 3 crumbs. Only a completed step 2 can be
	/// clicked to go back.
	/// </summary>
	private void BuildBreadcrumbs(RenderTreeBuilder builder)
	{
		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "container");
		builder.OpenElement(12, "div");
		builder.AddAttribute(13, "class", "row");
		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "col-12 text--center");
		builder.OpenElement(16, "ol");
		builder.AddAttribute(17, "class", "breadcrumb");

		builder.OpenElement(18, "li");
		builder.AddAttribute(19, "class", "breadcrumb-list-item progress--arrow");
		builder.OpenElement(20, "a");
		builder.AddAttribute(21, "class", "progress--arrow-button");
		// The arrow uses ReduceStepArrow, so on step 2 it leaves the page and on step 3 it goes
		// back one step.
		builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReduceStepArrow));
		builder.AddMarkupContent(23, "<i class=\"icon icon-left-arrow\"></i>");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(24, "\n                    ");

		builder.OpenElement(25, "li");
		builder.AddAttribute(26, "class", BreadcrumbCss(2));
		// Once past step 2, its crumb becomes a live button that sets CurrentStep back to 2. On
		// step 2 itself the same label is plain markup with no handler.
		if (Model.CurrentStep > 2)
		{
			builder.OpenElement(27, "button");
			builder.AddAttribute(28, "class", "breadcrumb-item-button");
			builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.CurrentStep = 2));
			builder.AddContent(30, "Step 2");
			builder.CloseElement();
		}
		else
		{
			builder.AddMarkupContent(31, "<button class=\"breadcrumb-item-button\">Step 2</button>");
		}
		builder.CloseElement();
		builder.AddMarkupContent(32, "\n                    ");

		builder.OpenElement(33, "li");
		builder.AddAttribute(34, "class", BreadcrumbCss(3));
		// Step 3 is never clickable, since moving forward only happens by choosing a chain.
		builder.AddMarkupContent(35, "<button class=\"breadcrumb-item-button\">Step 3</button>");
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Shows one of two views on step 2. IsMultiChain equal to false shows the three chain tiles,
	/// and any other value shows the single-chain or multi-chain question first.
	/// </summary>
	private void BuildChainStep(RenderTreeBuilder builder)
	{
		builder.OpenElement(36, "section");
		builder.AddAttribute(37, "class", "main-container-body");
		builder.OpenElement(38, "div");
		builder.AddAttribute(39, "class", "container");

		// After ChooseSingleChain sets the flag to false, this branch renders. A user coming back
		// from a multi-chain step 3 has the flag still true, so they see the question again.
		if (Model.Step1.IsMultiChain == false)
		{
			builder.AddMarkupContent(58, "<div class=\"row\"><div class=\"col-12 section-title section-title--v3\"><h1 class=\"section-title-main\">Choose Collection Chain</h1>\n                        <p class=\"section-title-sub\">\n                            Choose the most suitable network for your needs and sign in\n                        </p></div></div>\n                \n                ");
			builder.OpenElement(59, "div");
			builder.AddAttribute(60, "class", "row justify-content-center tile-row tile-row--v2");

			builder.OpenElement(61, "div");
			builder.AddAttribute(62, "class", "col-12 col-sm-6 col-xl-4");
			builder.OpenComponent<PrivezoCreateChain>(63);
			builder.AddAttribute(64, "IsCollection", true);
			builder.AddAttribute(65, "Blockchain", Blockchain.Ethereum);
			// Each tile calls ChooseChain with its own chain through a closure. The tile receives
			// the matching wallet flag, so its signed-in state follows OnAfterRenderAsync.
			builder.AddAttribute(66, "OnClick", EventCallback.Factory.Create(this, () => ChooseChain(Blockchain.Ethereum)));
			builder.AddAttribute(67, "IsSignedIn", IsSignedInEthereum);
			builder.AddAttribute(68, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(69, "\n                            Secure & widely used, highest gas fees\n                        ")));
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(70, "\n                    ");

			builder.OpenElement(71, "div");
			builder.AddAttribute(72, "class", "col-12 col-sm-6 col-xl-4");
			builder.OpenComponent<PrivezoCreateChain>(73);
			builder.AddAttribute(74, "IsCollection", true);
			builder.AddAttribute(75, "Blockchain", Blockchain.Stellar);
			builder.AddAttribute(76, "IsRecommended", true);
			builder.AddAttribute(77, "AddCss", "create-tile--focus");
			builder.AddAttribute(78, "OnClick", EventCallback.Factory.Create(this, () => ChooseChain(Blockchain.Stellar)));
			builder.AddAttribute(79, "IsSignedIn", IsSignedInStellar);
			builder.AddAttribute(80, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(81, "\n                            Fastest with lowest gas fees\n                        ")));
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(82, "\n                    ");

			builder.OpenElement(83, "div");
			builder.AddAttribute(84, "class", "col-12 col-sm-6 col-xl-4");
			builder.OpenComponent<PrivezoCreateChain>(85);
			builder.AddAttribute(86, "IsCollection", true);
			builder.AddAttribute(87, "Blockchain", Blockchain.Polygon);
			builder.AddAttribute(88, "OnClick", EventCallback.Factory.Create(this, () => ChooseChain(Blockchain.Polygon)));
			builder.AddAttribute(89, "IsSignedIn", IsSignedInPolygon);
			builder.AddAttribute(90, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(91, "\n                            Fast, works with Ethereum, low gas fees\n                        ")));
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
		}
		else
		{
			// The branch for when IsMultiChain is not false. Its two buttons either clear the flag
			// (staying on step 2) or set it and move to step 3.
			builder.AddMarkupContent(40, "<div class=\"row\"><div class=\"col-12 section-title section-title--v3\"><h1 class=\"section-title-main\">\n                            Will <span class=\"type--theme-primary\">Your</span> Collection\n                            Contain Items on a Single Chain, or Across Multiple?\n                        </h1></div></div>\n                \n                ");
			builder.OpenElement(41, "div");
			builder.AddAttribute(42, "class", "row justify-content-center tile-row");

			builder.OpenElement(43, "div");
			builder.AddAttribute(44, "class", "col-12 col-sm col-xl-4");
			builder.OpenElement(45, "button");
			builder.AddAttribute(46, "class", "tile create-tile create-tile--v1");
			builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChooseSingleChain));
			builder.AddMarkupContent(48, "<span class=\"icon--v1\"><i class=\"icon icon-single-chain-collection\"></i></span>\n                            \n                            ");
			builder.AddMarkupContent(49, "<span class=\"tile-body\"><span class=\"title\">Single Chain Collection</span>\n                                <span class=\"description\">\n                                    Choose this option if all NFTs will be on the same blockchain<br>e.g. MyCollection with 20 Stellar NFTs\n                                </span></span>");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(50, "\n                    \n                    ");

			builder.OpenElement(51, "div");
			builder.AddAttribute(52, "class", "col-12 col-sm col-xl-4");
			builder.OpenElement(53, "button");
			builder.AddAttribute(54, "class", "tile create-tile create-tile--v1");
			builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChooseMultichain));
			builder.AddMarkupContent(56, "<span class=\"icon--v1\"><i class=\"icon icon-multi-chain-collection\"></i></span>\n                            \n                            ");
			builder.AddMarkupContent(57, "<span class=\"tile-body\"><span class=\"title\">Multi-Chain Collection</span>\n                                <span class=\"description\">\n                                    Choose this option to be able to mint NFTs from multiple chains in one collection. <br>e.g. MyCollection with 2 Stellar NFTs and 1 ETH NFT\n                                </span></span>");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Wraps the details form. The heading is shown only when there is no edit URL, and it names
	/// the chosen chain or says multiple chains. The form binds to Model.Step3, so validation
	/// covers only Step3.
	/// </summary>
	private void BuildDetailsStep(RenderTreeBuilder builder)
	{
		builder.OpenElement(92, "section");
		builder.AddAttribute(93, "class", "main-container-body");
		builder.OpenElement(94, "div");
		builder.AddAttribute(95, "class", "container");

		if (string.IsNullOrWhiteSpace(CollectionEditUrl))
		{
			builder.OpenElement(96, "div");
			builder.AddAttribute(97, "class", "row");
			builder.OpenElement(98, "div");
			builder.AddAttribute(99, "class", "col-12 section-title section-title--v3");
			builder.OpenElement(100, "h1");
			builder.AddAttribute(101, "class", "section-title-main");
			if (IsEditMode)
			{
				builder.AddMarkupContent(102, "<span>Edit</span>");
			}
			else
			{
				builder.AddMarkupContent(103, "<span>Create</span>");
			}
			builder.AddMarkupContent(104, "                    Your Collection on\n");
			if (Model.Step1.IsMultiChain == true)
			{
				builder.AddMarkupContent(105, "<span class=\"type--theme-primary\">\n                            Multiple Chains\n                        </span>");
			}
			else
			{
				builder.OpenElement(106, "span");
				builder.AddAttribute(107, "class", "type--theme-primary");
				// Humanizer turns the enum value into readable text for the heading, for example
				// Blockchain.Stellar becomes "Stellar".
				builder.AddContent(108, Model.Step1.Blockchain.Humanize());
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(109, "div");
		builder.AddAttribute(110, "class", "row justify-content-center");
		builder.OpenElement(111, "div");
		builder.AddAttribute(112, "class", "col-12 col-xl-8");
		builder.OpenComponent<PrivezoForm>(113);
		builder.AddAttribute(114, "Model", Model.Step3);
		// SaveDetails runs only when the EditForm validation of Step3 passes. An invalid submit
		// shows the validation messages and sends nothing.
		builder.AddAttribute(115, "OnValidSubmit", EventCallback.Factory.Create(this, SaveDetails));
		builder.AddAttribute(116, "class", "needs-validation create-journey-form create-collection-form--v1");
		// The form content is given as a method group, so BuildDetailsForm runs inside the form
		// and its inputs and ValidationMessages share the form's edit context.
		builder.AddAttribute(117, "Controls", (RenderFragment)BuildDetailsForm);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Builds the fields inside the form: two image uploaders, hidden inputs for the uploaded blob
	/// names, the name and description, the collection URL with its live availability check, social
	/// links, tags and the submit footer.
	/// </summary>
	private void BuildDetailsForm(RenderTreeBuilder builder)
	{
		builder.OpenElement(118, "div");
		builder.AddAttribute(119, "class", "content");

		builder.OpenElement(120, "button");
		builder.AddAttribute(121, "class", "single-item file-upload file-upload--v1 dropzone upload-collection-banner");
		builder.AddAttribute(122, "type", "button");
		// This relies on the reference captured from the PrivezoUpload rendered below. It is set
		// after the first render, which comes before any click.
		builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UploadCoverImage!.DoClick()));
		builder.OpenElement(124, "div");
		builder.AddAttribute(125, "class", "uploaded-image");
		builder.AddAttribute(126, "style", $"background-image:url({Model.Step3.CoverArtUrl})");
		builder.CloseElement();
		builder.AddMarkupContent(127, "\n                            ");
		builder.AddMarkupContent(128, "<button type=\"button\" class=\"upload-btn upload-btn--mobile\"><i class=\"icon icon-migration-1 upload-icon\"></i></button>\n\n                            ");
		builder.OpenElement(129, "div");
		builder.AddAttribute(130, "class", "upload-inner-content");
		builder.AddMarkupContent(131, "<div class=\"dz-message\"><span class=\"upload-btn\"><i class=\"upload-icon icon icon-migration\"></i></span></div>\n                                ");
		builder.AddMarkupContent(132, "<span class=\"title\">Collection Cover Image*</span>\n                                ");
		builder.OpenElement(133, "div");
		builder.AddAttribute(134, "class", "sub-title");
		builder.AddMarkupContent(135, "\n                                    2500 x 750 pixel recommended. Max ");
		// Humanizer's Bytes turns the size into readable text, for example 10485760 is shown as
		// "10 MB".
		builder.AddContent(136, Model.Step3.NftMaxFileSize.Bytes());
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(137, "\n                        ");

		// A two-way binding for the cover image. The uploader reports the blob name, URL and
		// tracked file list back through the Changed callbacks, which write into Step3, and the
		// DropArea selector points at the banner button above.
		builder.OpenComponent<PrivezoUpload>(138);
		builder.AddAttribute(139, "DropArea", ".upload-collection-banner");
		builder.AddAttribute(140, "MaxFileSize", Model.Step3.NftMaxFileSize);
		builder.AddAttribute(141, "AllowedExtensions", FileRules.FileTypesImagesString);
		builder.AddAttribute(142, "SavedBlobName", Model.Step3.CoverArtBlobName);
		builder.AddAttribute(143, "SavedBlobNameChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.CoverArtBlobName = value));
		builder.AddAttribute(144, "SavedBlobUrl", Model.Step3.CoverArtUrl);
		builder.AddAttribute(145, "SavedBlobUrlChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.CoverArtUrl = value));
		builder.AddAttribute(146, "SavedFilesTracker", Model.Step3.CoverArtSavedFilesTracker);
		builder.AddAttribute(147, "SavedFilesTrackerChanged", EventCallback.Factory.Create<List<string>>(this, value => Model.Step3.CoverArtSavedFilesTracker = value));
		builder.AddComponentReferenceCapture(148, component => UploadCoverImage = (PrivezoUpload)component);
		builder.CloseComponent();
		builder.AddMarkupContent(149, "\n\n                        \n                        ");

		builder.OpenElement(150, "div");
		builder.AddAttribute(151, "class", "single-item file-upload file-upload--v3 dropzone upload-collection-dp");
		builder.OpenElement(152, "button");
		builder.AddAttribute(153, "class", "upload-inner-content");
		builder.AddAttribute(154, "type", "button");
		builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UploadAvatarImage!.DoClick()));
		builder.OpenElement(156, "div");
		builder.AddAttribute(157, "class", "dz-message");
		builder.OpenElement(158, "span");
		builder.AddAttribute(159, "class", "upload-btn btn");
		// A saved avatar URL becomes the button's background. Without one, the style is empty.
		builder.AddAttribute(160, "style", string.IsNullOrWhiteSpace(Model.Step3.AvatarUrl) ? "" : $"background:url({Model.Step3.AvatarUrl}); background-size:cover;");
		// The upload icon shows only while there is no avatar blob name, so it disappears once an
		// upload has reported its name.
		if (string.IsNullOrWhiteSpace(Model.Step3.AvatarBlobName))
		{
			builder.AddMarkupContent(161, "<i class=\"upload-icon icon icon-migration\"></i>");
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(162, "\n                            ");
		builder.AddMarkupContent(163, "<div class=\"item-title\">Collection Avatar*</div>\n                            ");
		builder.OpenElement(164, "div");
		builder.AddAttribute(165, "class", "item-description");
		builder.AddMarkupContent(166, "\n                                250 x 250 pixel recommended. ");
		builder.AddContent(167, FileRules.FileTypesImagesString);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(168, "\n                        ");

		builder.OpenComponent<PrivezoUpload>(169);
		builder.AddAttribute(170, "DropArea", ".upload-collection-dp");
		builder.AddAttribute(171, "MaxFileSize", Model.Step3.NftMaxFileSize);
		builder.AddAttribute(172, "AllowedExtensions", FileRules.FileTypesImagesString);
		builder.AddAttribute(173, "SavedBlobName", Model.Step3.AvatarBlobName);
		builder.AddAttribute(174, "SavedBlobNameChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.AvatarBlobName = value));
		builder.AddAttribute(175, "SavedBlobUrl", Model.Step3.AvatarUrl);
		builder.AddAttribute(176, "SavedBlobUrlChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.AvatarUrl = value));
		builder.AddAttribute(177, "SavedFilesTracker", Model.Step3.AvatarUrlSavedFilesTracker);
		builder.AddAttribute(178, "SavedFilesTrackerChanged", EventCallback.Factory.Create<List<string>>(this, value => Model.Step3.AvatarUrlSavedFilesTracker = value));
		builder.AddComponentReferenceCapture(179, component => UploadAvatarImage = (PrivezoUpload)component);
		builder.CloseComponent();
		builder.AddMarkupContent(180, "\n\n                        ");

		// The hidden inputs put the two blob names into the form. ValueExpression names the Step3
		// field, so validation rules on those fields take part in the submit even though the user
		// never types into them.
		builder.OpenComponent<PrivezoInput<string>>(181);
		builder.AddAttribute(182, "ControlType", ControlType.Hidden);
		builder.AddAttribute(183, "Value", Model.Step3.AvatarBlobName);
		builder.AddAttribute(184, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.AvatarBlobName = value));
		builder.AddAttribute(185, "ValueExpression", (Expression<Func<string>>)(() => Model.Step3.AvatarBlobName));
		builder.CloseComponent();
		builder.AddMarkupContent(186, "\n                        ");

		builder.OpenComponent<PrivezoInput<string>>(187);
		builder.AddAttribute(188, "ControlType", ControlType.Hidden);
		builder.AddAttribute(189, "Value", Model.Step3.CoverArtBlobName);
		builder.AddAttribute(190, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.CoverArtBlobName = value));
		builder.AddAttribute(191, "ValueExpression", (Expression<Func<string>>)(() => Model.Step3.CoverArtBlobName));
		builder.CloseComponent();
		builder.AddMarkupContent(192, "\n                        ");

		builder.OpenComponent<PrivezoInput<string>>(193);
		builder.AddAttribute(194, "ControlType", ControlType.Text);
		// The limit is passed as a string attribute, so it caps typing in the browser but does not
		// replace the model's validation.
		builder.AddAttribute(195, "MaxLength", "45");
		builder.AddAttribute(196, "Placeholder", "Your Collection Name");
		builder.AddAttribute(197, "Value", Model.Step3.Name);
		builder.AddAttribute(198, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.Name = value));
		builder.AddAttribute(199, "ValueExpression", (Expression<Func<string>>)(() => Model.Step3.Name));
		builder.AddAttribute(200, "ChildContent", (RenderFragment)(label => label.AddContent(201, "Collection Name*")));
		builder.CloseComponent();
		builder.AddMarkupContent(202, "\n                        ");

		builder.OpenComponent<PrivezoInput<string>>(203);
		builder.AddAttribute(204, "ControlType", ControlType.TextArea);
		builder.AddAttribute(205, "MaxLength", "3072");
		builder.AddAttribute(206, "Placeholder", "Provide some detail about your collection");
		builder.AddAttribute(207, "Value", Model.Step3.Description);
		builder.AddAttribute(208, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Step3.Description = value));
		builder.AddAttribute(209, "ValueExpression", (Expression<Func<string>>)(() => Model.Step3.Description));
		builder.AddAttribute(210, "ChildContent", (RenderFragment)(label => label.AddContent(211, "Description")));
		builder.CloseComponent();
		builder.AddMarkupContent(212, "\n                        \n                        ");

		builder.OpenElement(213, "div");
		builder.AddAttribute(214, "class", "single-item input-with-pre-text");
		builder.AddMarkupContent(215, "<div class=\"item-title-wrapper\"><div class=\"item-title\">Fimi Market Collection URL*</div>\n                                <span class=\"item-description type--primary\">\n                                    You can customize your collection URL. letters numbers and hyphens only.\n                                </span></div>\n                            \n                            ");

		builder.OpenElement(216, "div");
		builder.AddAttribute(217, "class", "item-inner-content");
		builder.OpenElement(218, "div");
		builder.AddAttribute(219, "class", "input-wrapper");
		builder.AddMarkupContent(220, "<div class=\"input-pre-text\"><i class=\"icon icon-fimi-currency\"></i>\n                                        <span class=\"text\">gallery.example/detail/collection/</span></div>\n                                    ");
		// A raw input with two handlers. oninput starts the availability check on every keystroke,
		// while the value and onchange binder update CollectionUrl only when the field changes.
		builder.OpenElement(221, "input");
		builder.AddAttribute(222, "type", "text");
		builder.AddAttribute(223, "class", "form-control");
		builder.AddAttribute(224, "placeholder", "enter-your-short-url");
		builder.AddAttribute(225, "maxlength", "100");
		builder.AddAttribute(226, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, CheckUrlTrigger));
		builder.AddAttribute(227, "value", BindConverter.FormatValue(Model.Step3.CollectionUrl));
		builder.AddAttribute(228, "onchange", EventCallback.Factory.CreateBinder(this, value => Model.Step3.CollectionUrl = value, Model.Step3.CollectionUrl));
		// Tells the renderer that the browser updates the element's value attribute, so the bound
		// value is not overwritten by a stale render.
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(229, "\n                                    ");
		// Shows the checking spinner from IsCheckingUrl and the result from IsUrlAvailable. Its
		// OnActionNeeded callback is the path by which CheckUrlTrigger reaches CheckUrlDo.
		builder.OpenComponent<PrivezoLoadingInput>(230);
		builder.AddAttribute(231, "IsLoading", Model.Step3.IsCheckingUrl);
		builder.AddAttribute(232, "IsValid", Model.Step3.IsUrlAvailable);
		builder.AddAttribute(233, "OnActionNeeded", EventCallback.Factory.Create(this, CheckUrlDo));
		builder.AddComponentReferenceCapture(234, component => LoadingInputCollection = (PrivezoLoadingInput)component);
		builder.CloseComponent();
		builder.AddMarkupContent(235, "\n                                    ");
		// Each validation helper takes two sequence numbers, so the next literal starts two
		// higher, for example 236 and 237 here and then 238.
		AddValidationMessage(builder, 236, () => Model.Step3.CollectionUrl);
		builder.AddMarkupContent(238, "\n                                    ");
		// A separate message for IsUrlAvailable, so a URL that is taken or not yet checked can
		// show its own error next to the format error.
		AddValidationMessage(builder, 239, () => Model.Step3.IsUrlAvailable);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(241, "\n                            \n                            ");

		builder.OpenElement(242, "div");
		builder.AddAttribute(243, "class", "item-inner-content");
		builder.OpenElement(244, "div");
		builder.AddAttribute(245, "class", "group-input-pack");

		builder.OpenElement(246, "div");
		builder.AddAttribute(247, "class", "input-wrapper");
		builder.AddMarkupContent(248, "<div class=\"input-pre-text\"><i class=\"icon icon-logo-twitter\"></i>\n                                            <span class=\"text\">www.twitter.com/</span></div>\n                                        ");
		// AddBoundTextInput takes six sequence numbers, 249 to 254 here, which is why the
		// following markup starts at 255.
		AddBoundTextInput(builder, 249, "username", Model.Step3.SocialTwitter, value => Model.Step3.SocialTwitter = value);
		builder.AddMarkupContent(255, "\n                                        ");
		AddValidationMessage(builder, 256, () => Model.Step3.SocialTwitter);
		builder.CloseElement();
		builder.AddMarkupContent(258, "\n                                    ");

		builder.OpenElement(259, "div");
		builder.AddAttribute(260, "class", "input-wrapper");
		builder.AddMarkupContent(261, "<div class=\"input-pre-text\"><i class=\"icon icon-logo-instagram\"></i>\n                                            <span class=\"text\">www.instagram.com/</span></div>\n                                        ");
		AddBoundTextInput(builder, 262, "username", Model.Step3.SocialInstagram, value => Model.Step3.SocialInstagram = value);
		builder.AddMarkupContent(268, "\n                                        ");
		AddValidationMessage(builder, 269, () => Model.Step3.SocialInstagram);
		builder.CloseElement();
		builder.AddMarkupContent(271, "\n                                    ");

		builder.OpenElement(272, "div");
		builder.AddAttribute(273, "class", "input-wrapper");
		builder.AddMarkupContent(274, "<div class=\"input-pre-text\"><i class=\"icon icon-logo-facebook\"></i>\n                                            <span class=\"text\">www.facebook.com/</span></div>\n                                        ");
		AddBoundTextInput(builder, 275, "username", Model.Step3.SocialFacebook, value => Model.Step3.SocialFacebook = value);
		builder.AddMarkupContent(281, "\n                                        ");
		AddValidationMessage(builder, 282, () => Model.Step3.SocialFacebook);
		builder.CloseElement();
		builder.AddMarkupContent(284, "\n                                    \n                                    ");

		builder.OpenElement(285, "div");
		builder.AddAttribute(286, "class", "input-wrapper");
		builder.AddMarkupContent(287, "<div class=\"input-pre-text\"><i class=\"icon icon-logo-medium\"></i>\n                                            <span class=\"text\">www.medium.com/</span></div>\n                                        ");
		AddBoundTextInput(builder, 288, "username", Model.Step3.SocialMedium, value => Model.Step3.SocialMedium = value);
		builder.AddMarkupContent(294, "\n                                        ");
		AddValidationMessage(builder, 295, () => Model.Step3.SocialMedium);
		builder.CloseElement();
		builder.AddMarkupContent(297, "\n                                    \n                                    ");

		builder.OpenElement(298, "div");
		builder.AddAttribute(299, "class", "input-wrapper");
		builder.AddMarkupContent(300, "<div class=\"input-pre-text\"><i class=\"icon icon-discord\"></i>\n                                            <span class=\"text\">www.discord.com/</span></div>\n                                        ");
		AddBoundTextInput(builder, 301, "username", Model.Step3.SocialDiscord, value => Model.Step3.SocialDiscord = value);
		builder.AddMarkupContent(307, "\n                                        ");
		AddValidationMessage(builder, 308, () => Model.Step3.SocialDiscord);
		builder.CloseElement();
		builder.AddMarkupContent(310, "\n                                    \n                                    ");

		builder.OpenElement(311, "div");
		builder.AddAttribute(312, "class", "input-wrapper");
		builder.AddMarkupContent(313, "<div class=\"input-pre-text\"><i class=\"icon icon-web\"></i></div>\n                                        ");
		// The website input follows the same pattern, with a full URL placeholder and no prefix
		// text. Its validation message sits outside the wrapper div, unlike the social fields.
		AddBoundTextInput(builder, 314, "https://yoursite.com", Model.Step3.Website, value => Model.Step3.Website = value);
		builder.CloseElement();
		builder.AddMarkupContent(320, "\n                                    ");
		AddValidationMessage(builder, 321, () => Model.Step3.Website);

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(323, "\n                        ");

		// Binds the tags in both directions through TagsChanged. The "max: 20" in the label is
		// display text only, and no count is checked here.
		builder.OpenComponent<PrivezoTagify>(324);
		builder.AddAttribute(325, "Placeholder", "Enter tags...");
		builder.AddAttribute(326, "Tags", Model.Step3.Tags);
		builder.AddAttribute(327, "TagsChanged", EventCallback.Factory.Create<List<string>>(this, value => Model.Step3.Tags = value));
		builder.AddAttribute(328, "Label", (RenderFragment)(label =>
		{
			label.AddMarkupContent(329, "\n                                Tags");
			label.AddMarkupContent(330, "<span>(max: 20)</span>");
		}));
		builder.AddAttribute(331, "LabelDescription", (RenderFragment)(description => description.AddMarkupContent(332, "\n                                Apply tags to help people find your Collection.\n                                Create a new one and press enter.\n                            ")));
		builder.CloseComponent();
		builder.AddMarkupContent(333, "\n                        \n\n                        ");

		builder.OpenElement(334, "footer");
		builder.AddAttribute(335, "class", "form-footer justify-content-center");
		builder.OpenElement(336, "div");
		builder.AddAttribute(337, "class", "button-group");
		// In edit mode, Cancel returns to the collection page and a Delete button is added. Both
		// buttons are type button, so neither submits the form.
		if (IsEditMode)
		{
			builder.OpenComponent<PrivezoButton>(338);
			builder.AddAttribute(339, "Theme", Theme.OutlineGray);
			builder.AddAttribute(340, "Text", "Cancel");
			builder.AddAttribute(341, "OnClick", EventCallback.Factory.Create(this, NavToItem));
			builder.CloseComponent();

			builder.OpenElement(342, "button");
			builder.AddAttribute(343, "class", "btn btn--icon btn--danger");
			builder.AddAttribute(344, "type", "button");
			builder.AddAttribute(345, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteCollection));
			builder.AddMarkupContent(346, "<i class=\"icon icon-bucket-2\"></i>\n                                        ");
			builder.AddMarkupContent(347, "<span class=\"btn-text\">Delete Collection</span>");
			builder.CloseElement();
		}
		builder.OpenElement(348, "button");
		builder.AddAttribute(349, "class", "btn btn--icon btn--primary");
		// The only submit button. Its label changes with the mode, but both modes go through the
		// same OnValidSubmit into SaveDetails.
		builder.AddAttribute(350, "type", "submit");
		if (IsEditMode)
		{
			builder.AddMarkupContent(351, "<i class=\"icon icon-pencil\"></i>\n                                        ");
			builder.AddMarkupContent(352, "<span class=\"btn-text\">Edit Collection</span>");
		}
		else
		{
			builder.AddMarkupContent(353, "<i class=\"icon icon-check\"></i>\n                                        ");
			builder.AddMarkupContent(354, "<span class=\"btn-text\">Create Collection</span>");
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// Builds the progress modal and the success modal. Both are always present in the tree so
	/// their references can be captured, and they open only when SaveDetails or CompletedListing
	/// ask for it.
	/// </summary>
	private void BuildModals(RenderTreeBuilder builder)
	{
		builder.OpenComponent<PrivezoModalBare>(355);
		builder.AddAttribute(356, "Title", "Saving Your Collection");
		builder.AddAttribute(357, "AddCss", "modal--complete-listing");
		builder.AddAttribute(358, "Body", (RenderFragment)(body =>
		{
			body.OpenElement(359, "div");
			// The item's CSS comes from MintSteps, so replacing MintSteps in SaveDetails and
			// setting IsSavingDataDone changes the loader state shown here.
			body.AddAttribute(360, "class", "single-item approve-token " + MintSteps.IsSavingDataCss);
			body.AddMarkupContent(361, "<div class=\"item-number\"><div class=\"circle-loader\"><svg class=\"circular\" viewBox=\"25 25 50 50\"><circle class=\"path\" cx=\"50\" cy=\"50\" r=\"20\" stroke-miterlimit=\"10\"></circle></svg></div>\n            \n            <i class=\"icon icon-check\"></i></div>\n\n        ");
			body.AddMarkupContent(362, "<div class=\"text-content\"><div class=\"title\">Saving your data</div>\n            <div class=\"sub-title\">\n                The information you entered is being sent to our servers for processing.\n            </div></div>");
			body.CloseElement();
		}));
		// This captured reference is the one SaveDetails checks before it saves anything.
		builder.AddComponentReferenceCapture(363, component => ModalCompleteListing = (PrivezoModalBare)component);
		builder.CloseComponent();
		builder.AddMarkupContent(364, "\n");

		builder.OpenComponent<PrivezoModalBare>(365);
		builder.AddAttribute(366, "Title", "Your collection has been saved!");
		builder.AddAttribute(367, "AddCss", "modal--success-message");
		// Closing the success modal leads to the collections list, whether it was closed directly
		// or from a button.
		builder.AddAttribute(368, "OnAfterClose", EventCallback.Factory.Create(this, ModalCompleteClosed));
		builder.AddAttribute(369, "Body", (RenderFragment)(body =>
		{
			body.OpenElement(370, "div");
			body.AddAttribute(371, "class", "message");
			body.AddMarkupContent(372, "<img class=\"modal-body-image img-fluid\" src=\"/img/icon-clap.svg\" alt=\"icon-clap\">\n        ");
			body.OpenElement(373, "div");
			body.AddMarkupContent(374, "\n            Your ");
			body.OpenElement(375, "a");
			body.AddAttribute(376, "href", "#");
			body.AddAttribute(377, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavToItem));
			body.AddAttribute(378, "class", "item-name hover--text");
			body.AddContent(379, Model.Step3.Name);
			body.CloseElement();
			body.AddMarkupContent(380, " Collection has\n            been successfully\n");
			if (IsEditMode)
			{
				body.AddMarkupContent(381, "<span>edited!</span>");
			}
			else
			{
				body.AddMarkupContent(382, "<span>created and you can now add NFTs!</span>");
			}
			body.CloseElement();
			body.CloseElement();
		}));
		builder.AddAttribute(383, "Footer", (RenderFragment)(footer =>
		{
			footer.OpenElement(384, "div");
			footer.AddAttribute(385, "class", "button-group");
			// Create An NFT appears only after a create, because an edit does not lead into
			// minting. View Collection is shown in both modes.
			if (!IsEditMode)
			{
				footer.OpenElement(386, "button");
				footer.AddAttribute(387, "type", "button");
				footer.AddAttribute(388, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavToCreate));
				footer.AddAttribute(389, "class", "btn btn--primary");
				footer.AddMarkupContent(390, "<span class=\"btn-text\">Create An NFT</span>");
				footer.CloseElement();
			}
			footer.OpenElement(391, "button");
			footer.AddAttribute(392, "type", "button");
			footer.AddAttribute(393, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavToItem));
			footer.AddAttribute(394, "class", "btn btn--outline-gray");
			footer.AddMarkupContent(395, "<span class=\"btn-text\">\n                    View\n                    Collection\n                </span>");
			footer.CloseElement();
			footer.CloseElement();
		}));
		// This is the reference NavToItem and CompletedListing check before using the success
		// modal.
		builder.AddComponentReferenceCapture(396, component => ModalItemListed = (PrivezoModalBare)component);
		builder.CloseComponent();
	}

	/// <summary>
	/// Renders a text input bound to one string field and consumes sequence numbers sequence
	/// through sequence+5. Callers must leave that gap before their next literal number, or frames
	/// would share sequence numbers.
	/// </summary>
	private void AddBoundTextInput(RenderTreeBuilder builder, int sequence, string placeholder, string? value, Action<string?> setter)
	{
		builder.OpenElement(sequence, "input");
		builder.AddAttribute(sequence + 1, "type", "text");
		builder.AddAttribute(sequence + 2, "class", "form-control");
		builder.AddAttribute(sequence + 3, "placeholder", placeholder);
		builder.AddAttribute(sequence + 4, "value", BindConverter.FormatValue(value));
		// CreateBinder calls the setter when the field changes, and the value set in the attribute
		// above refreshes what is shown on the next render.
		builder.AddAttribute(sequence + 5, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
	}

	/// <summary>
	/// Adds a ValidationMessage for one model field using sequence and sequence+1. The expression
	/// must point at a Step3 member so the message matches the form's edit context.
	/// </summary>
	private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
	{
		builder.OpenComponent<ValidationMessage<TValue>>(sequence);
		builder.AddAttribute(sequence + 1, "For", field);
		builder.CloseComponent();
	}

	#endregion
}
