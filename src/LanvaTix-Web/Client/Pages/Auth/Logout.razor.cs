/*
 * Page that posts a logout request to the API as soon as it loads, then redirects to the login
 * page if the logout succeeded and to the site root otherwise.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using LanvaTix.Customer.Web.Client.Business.DataClients;
using LanvaTix.Customer.Web.Client.Razor;
using LanvaTix.Customer.Web.Client.Razor.Processors;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;

namespace LanvaTix.Customer.Web.Client.Pages.Auth
{
    [Route("/auth/logout")]
    public partial class Logout : ComponentBase
    {
        [Inject]
		protected IDataClient ApiDataClient { get; set; }

        [Inject]
        private IInteropProcessor InteropProcessor { get; set; }

		[Inject]
		private IAuthService AuthService { get; set; }

		[Inject]
		protected ApiAuthenticationStateProvider ApiStateProvider { get; set; }

        [Inject]
        protected NavigationManager NavManager { get; set; }

        /// <summary>
        /// Logout runs during initialization, so just opening this route signs the user out.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await DoLogOut();
        }

        private async Task DoLogOut()
        {
            LoginResult result = await ApiDataClient.Post<LoginResult>("api/login/logout", false);

			// A null result and an unsuccessful one are treated alike: both go to the root.
			if (result == null)
				NavManager.NavigateTo("/");
			else
				if (result.Successful)
				{
					// Runs only after a successful logout, before the redirect to the login page.
					ApiStateProvider.NotifyAuthenticationStateChanged();
					NavManager.NavigateTo("/login");
				}
				else
					NavManager.NavigateTo("/");
		}
    }
}
