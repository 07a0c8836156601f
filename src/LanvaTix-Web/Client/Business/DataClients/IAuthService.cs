using LanvaTix.Customer.Web.Shared.Models.Api.Authentication;

namespace LanvaTix.Customer.Web.Client.Business.DataClients
{
    public interface IAuthService
    {
        /// <summary>
        /// Signs in with a wallet address; signed in already, the wallet is linked to the same profile.
        /// </summary>
        Task<LoginResult?> Login(LoginModel model);
    }
}
