/*
 * Builds the Blazor authentication state from the API's current-user endpoint. AuthService calls
 * the parameterless notify method after a successful sign-in so that components re-evaluate.
 */
using System.Security.Claims;
using LanvaTix.Customer.Web.Client.Business.DataClients;
using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;
using Microsoft.AspNetCore.Components.Authorization;

namespace LanvaTix.Customer.Web.Client.Razor
{
    /// <summary>
    /// Asks the API who is signed in (the session is the server's cookie).
    /// </summary>
    public class ApiAuthenticationStateProvider : AuthenticationStateProvider
    {
        private readonly IDataClient dataClient;

        public ApiAuthenticationStateProvider(IDataClient dataClient)
        {
            this.dataClient = dataClient;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var user = await dataClient.Get<UserInfoModel>("api/login/user", false);
            // A failed call gives null from the data client, which yields an identity with no
            // authentication type, that is, anonymous. Only IsAuthenticated true produces a
            // signed-in identity named after UserName.
            var identity = user?.IsAuthenticated == true
                ? new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, user.UserName ?? "") }, "api")
                : new ClaimsIdentity();
            return new AuthenticationState(new ClaimsPrincipal(identity));
        }

        public void NotifyAuthenticationStateChanged()
        {
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
        }
    }
}
