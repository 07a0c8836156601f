/*
 * Starts the WebAssembly client. It mounts App at #app and HeadOutlet after the head element, and
 * registers an HttpClient aimed at the host's base address. It then registers the remaining
 * services through AddServices and runs the host. Scoped registrations in WebAssembly give one
 * instance for the whole app session.
 */
using Blazored.LocalStorage;
using LanvaTix.Customer.Web.Client.Business.DataClients;
using LanvaTix.Customer.Web.Client.Razor;
using LanvaTix.Customer.Web.Client.Razor.Components;
using LanvaTix.Customer.Web.Client.Razor.Processors;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace LanvaTix.Customer.Web.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
            AddServices(builder.Services);

            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Everything the pages inject, but the HttpClient (the host's base address).
        /// </summary>
        public static void AddServices(IServiceCollection services)
        {
            services.AddBlazoredLocalStorage();
            services.AddLocalization(options => options.ResourcesPath = "Resources");
            services.AddAuthorizationCore();
            services.AddScoped<IDataClient, DataClient>();
            services.AddScoped<ApiAuthenticationStateProvider>();
            // Maps the base AuthenticationStateProvider to the same ApiAuthenticationStateProvider
            // instance. Framework components reading the base type and AuthService, which notifies
            // through the concrete type, therefore share one object. A separate registration would
            // create a second instance, and its notifications would never reach the UI.
            services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<ApiAuthenticationStateProvider>());
            services.AddScoped<IAuthService, AuthService>();
            services.AddScoped<IComponentsProcessor, ComponentsProcessor>();
            services.AddScoped<IInteropProcessor, InteropProcessor>();
            services.AddScoped<AppSettings>();
        }
    }
}
