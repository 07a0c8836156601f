/*
 * Carries an avatar URL and a user name, and either may be null.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Profile
{
    public class DashboardInfoModel
    {
        public string? AvatarUrl { get; set; }
        public string? Username { get; set; }
    }
}
