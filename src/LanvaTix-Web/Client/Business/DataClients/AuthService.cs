/*
 * Sends the sign-in model to the API. Only when the answer reports success does it ask the
 * authentication state provider to fetch the current user again, so signed-in views update.
 */
using LanvaTix.Customer.Web.Client.Razor;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;

namespace LanvaTix.Customer.Web.Client.Business.DataClients
{
    public class AuthService : IAuthService
    {
        private readonly IDataClient dataClient;
        private readonly ApiAuthenticationStateProvider stateProvider;

        public AuthService(IDataClient dataClient, ApiAuthenticationStateProvider stateProvider)
        {
            this.dataClient = dataClient;
            this.stateProvider = stateProvider;
        }

        public async Task<LoginResult?> Login(LoginModel model)
        {
            // Passing false means a 401 here returns null instead of navigating to the sign-in
            // page.
            var result = await dataClient.Post<LoginModel, LoginResult>("api/login", model, false);
            if (result?.Successful == true)
                stateProvider.NotifyAuthenticationStateChanged();
            return result;
        }
    }
}
