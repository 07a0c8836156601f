/*
 * Current-user answer; the authentication state provider names the identity after UserName.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Authentication
{
    public class UserInfoModel
    {
        public bool IsAuthenticated { get; set; }
        public string UserName { get; set; } = string.Empty;
        public string Avatar { get; set; } = string.Empty;
    }
}
