/*
 * Loads a profile from the api/profile endpoint into a page, lets it be edited in a modal and
 * posts it back. On first render the page creates the modal, loads the profile, and opens the
 * editor when New is set. Picked cover and profile images are read into base64 on the model and
 * previewed as data URLs. Username edits feed an availability check whose result is stored in
 * Model.IsUrlAvailable. The shared IsSaving flag guards the save.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanvaTix.Customer.Web.Client.Business.Processors;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Processors;
using LanvaTix.Customer.Web.Client.Shared;
using LanvaTix.Customer.Web.Shared.Models.Api;
using LanvaTix.Customer.Web.Shared.Models.Api.Profile;
using LanvaTix.Customer.Web.Shared.Models.Create;
using Syncfusion.Blazor.Inputs;
using System.Diagnostics.CodeAnalysis;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    public partial class Profile : PrivezoPageComponent
    {
        #region "Inject"
        [Inject]
        private IComponentsProcessor ComponentsProc { get; set; }
        [Inject]
        private IInteropProcessor InteropProc { get; set; }
        #endregion

        #region "Properties"
        /// <summary>
        /// When this is non-empty on first render, the edit modal opens after the profile has
        /// loaded.
        /// </summary>
        [Parameter]
        public string New { get; set; }
        /// <summary>
        /// Starts as an empty model. Each successful LoadProfileInfo replaces it entirely, so
        /// unsaved edits are dropped on reload.
        /// </summary>
        public UserProfileModel Model { get; set; } = new UserProfileModel();
        public ElementReference modalEditProfile { get; set; }
        public ElementReference divUploadCover { get; set; }
        public ElementReference divUploadProfile { get; set; }
        public SfUploader sfUploaderCover { get; set; }
        public SfUploader sfUploaderProfile { get; set; }
        /// <summary>
        /// These hold the server image URL after a load, or a data URL after a local pick, which
        /// keeps the preview apart from the model's URL fields.
        /// </summary>
        public string ImageBlobCoverDisplay { get; set; }
        public string ImageBlobProfileDisplay { get; set; }
        public string? UsernameFull { get; set; }
        public PrivezoDropDownMenuEllipse bsDropEllipse { get; set; }
        /// <summary>
        /// For example, Username "alice" gives "/user/alice"; with no username the result is an
        /// empty string.
        /// </summary>
        public string? ProfileLink
        {
            get
            {
                var profileLink = string.Empty;
                if (Model != null && !string.IsNullOrWhiteSpace(Model.Username))
                {
                    profileLink = "/user/" + Model.Username;
                }
                return profileLink;
            }
        }
        public PrivezoLoadingInput LoadingInputCollection { get; set; }
        public bool IsLoadingProfile { get; set; } = false;
        #endregion

        #region "Lifecyle Events"
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Element references are only bound after the first render, so modal setup happens
            // here. It must come before any attempt to open the modal.
            if (firstRender)
            {
                //Setup modal
                await ComponentsProc.CreateModal(modalEditProfile);

                //Load userprofile
                await LoadProfileInfo();

                if (!string.IsNullOrWhiteSpace(New))
                {
                    //Show modal for editing profile on first load only
                    await OpenModalEditProfile();
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }
        #endregion

        #region "Data Methods"
        private async Task LoadProfileInfo()
        {
            //Pull user profile info
            try
            {
                // A null response shows a fail toast. Exceptions are swallowed, and the finally
                // block re-renders on every path.
                var response = await base.ApiDataClient.Get<UserProfileModel>("api/profile");
                if (response != null)
                {
                    Model = response;
                    // Marks the freshly loaded username as available, so the user's own current
                    // URL is not flagged.
                    Model.IsUrlAvailable = true;
                    ImageBlobCoverDisplay = Model.ImageUrlCover;
                    ImageBlobProfileDisplay = Model.ImageUrlProfile;
                }
                else
                {
                    await base.ShowFailToast("Unable to load your profile");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                base.StateHasChanged();
            }
        }
        #endregion

        #region "Events"
        private async Task CopyWalletAddress()
        {
            await InteropProc.CopyClipboard(UsernameFull);
            await base.ShowInfoToast("Address copied");
        }
        private async Task CloseModalEditProfile()
        {
            await ComponentsProc.ToggleModal(false, modalEditProfile);
        }
        private async Task OpenModalEditProfile()
        {
            await ComponentsProc.ToggleModal(true, modalEditProfile);
            // After showing the modal and toggling the ellipse menu, the profile is reloaded. Any
            // edits left from an earlier opening are therefore discarded.
            await bsDropEllipse.ToggleMenu();

            try
            {
                await LoadProfileInfo();
            }
            catch (Exception)
            {
            }
        }
        private async Task SaveProfile()
        {
            try
            {
                // While a save is in flight, repeated calls do nothing.
                if (!base.IsSaving)
                {
                    base.IsSaving = true;
                    var response = await base.ApiDataClient.Post<UserProfileModel, ActionResultModel>("api/profile", Model);
                    if (response != null && response.IsSuccess)
                    {
                        await base.ShowSuccessToast("Request completed succesfully");
                        // The modal closes before the reload, so the page then shows the state the
                        // server returns.
                        await CloseModalEditProfile();
                        await LoadProfileInfo();
                    }
                    else
                    {
                        await base.ShowFailToast("Unable to complete your request");
                    }
                    base.IsSaving = false;
                }
            }
            catch (Exception)
            {
            }
        }
        private void FileSelected(SelectedEventArgs args)
        {
            // Extensions are lowercased and trimmed before comparison. The file type is lowercased
            // too, so "PNG" matches "png". The check reads only the first entry of FilesData, and
            // a mismatch cancels the selection.
            var allowedExtensions = FileRules.FileTypesAll
                .Select(a => a.ToLower().Trim())
                .ToList();
            if (!allowedExtensions.Contains(args.FilesData[0].Type.ToLower()))
            {
                args.Cancel = true;
            }
        }
        private async Task CoverFileValueChanged(UploadChangeEventArgs args)
        {
            // If several files arrive, each overwrites the previous one, so the last file wins.
            // For a Type of "png" the preview becomes "data:image/png;base64," followed by the
            // encoded bytes.
            foreach (var file in args.Files)
            {
                var base64 = Convert.ToBase64String(file.Stream.ToArray());
                Model.ImageBlobCover = base64;
                Model.ImageBlobCoverExtension = file.FileInfo.Type;
                ImageBlobCoverDisplay = "data:image/" + file.FileInfo.Type + ";base64," + base64;
            }
        }
        private async Task ProfileFileValueChanged(UploadChangeEventArgs args)
        {
            foreach (var file in args.Files)
            {
                var base64 = Convert.ToBase64String(file.Stream.ToArray());
                Model.ImageBlobProfile = base64;
                Model.ImageBlobProfileExtension = file.FileInfo.Type;
                ImageBlobProfileDisplay = "data:image/" + file.FileInfo.Type + ";base64," + base64;
            }
        }
        private static string? GetWebsiteHref(string? website)
        {
            // Text with no colon, such as "mysite", is returned unchanged. Text with a colon is
            // returned only when it parses as an absolute http or https URI, so "mailto:x" yields
            // null. The returned value is the original untrimmed string.
            if (string.IsNullOrWhiteSpace(website) || !website.Contains(':'))
            {
                return website;
            }
            if (Uri.TryCreate(website.Trim(), UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return website;
            }
            return null;
        }
        private async Task ClickUploadCover()
        {
            await ComponentsProc.ClickUpload(divUploadCover);
        }
        private async Task ClickUploadProfile()
        {
            await ComponentsProc.ClickUpload(divUploadProfile);
        }
        private async Task CheckUrlTrigger(ChangeEventArgs arg)
        {
            // A blank value is still copied into Username but does not trigger the loading input.
            if (arg != null && arg.Value is string)
            {
                Model.Username = (string)arg.Value;
                if (!string.IsNullOrWhiteSpace(Model.Username))
                {
                    await LoadingInputCollection.Trigger();
                }
            }
        }
        private async Task CheckUrlDo()
        {
            try
            {
                // IsUrlAvailable has three states. It is null for an invalid username or an
                // exception, false when the call fails, and otherwise whatever the server reports
                // in SingleBool.
                if (!StringProcessor.IsValidUsername(Model.Username))
                {
                    Model.IsUrlAvailable = null;
                    return;
                }

                // The username is passed as the url query value.
                var response = await base.ApiDataClient.Get<SingleResultModel>("api/profile/isurlavailable?url=" + Model.Username);
                if (response == null || !response.IsSuccess)
                {
                    Model.IsUrlAvailable = false;
                    return;
                }

                Model.IsUrlAvailable = response.SingleBool;
            }
            catch (Exception)
            {
                Model.IsUrlAvailable = null;
            }
            finally
            {
                // IsCheckingUrl is cleared on every path, including both early returns.
                Model.IsCheckingUrl = false;
            }
        }
        #endregion
    }
}
