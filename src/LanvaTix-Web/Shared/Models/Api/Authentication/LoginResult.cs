/*
 * Sign-in answer; AuthService updates the authentication state only when Successful is true.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Authentication
{
    public class LoginResult
    {
        public bool Successful { get; set; }
        public string Error { get; set; } = string.Empty;
    }
}
