// Stand-in for the marketplace's settings API: values from appsettings.json.
using LanvaTix.Customer.Web.Shared.Models.Api;

namespace StubServer.Api
{
    public static class SettingsApi
    {
        public static void MapSettingsApi(this WebApplication app)
        {
            app.MapGet("api/settings/mainsite", (IConfiguration config) =>
                new SingleResultModel { IsSuccess = true, Single = config["MainSiteUrl"] ?? "" });
        }
    }
}
