/*
 * Wraps HttpClient for JSON calls. Each public method hands a deferred request to Send, which runs
 * it, optionally sends the browser to sign-in on a 401, and then deserializes the body. Every
 * failure, thrown exceptions included, becomes default(T), so callers cannot tell an error from an
 * empty answer.
 */
using System.Net;
using System.Net.Http.Json;
using LanvaTix.Customer.Web.Client.Business.Processors;
using Microsoft.AspNetCore.Components;

namespace LanvaTix.Customer.Web.Client.Business.DataClients
{
    public class DataClient : IDataClient
    {
        private readonly HttpClient http;
        private readonly NavigationManager navManager;

        public DataClient(HttpClient http, NavigationManager navManager)
        {
            this.http = http;
            this.navManager = navManager;
        }

        public Task<T?> Get<T>(string url, bool loginOnUnauthorized = true)
            => Send<T>(() => http.GetAsync(url), loginOnUnauthorized);

        public Task<T?> Post<T>(string url, bool loginOnUnauthorized = true)
            => Send<T>(() => http.PostAsync(url, null), loginOnUnauthorized);

        public Task<TResponse?> Post<TRequest, TResponse>(string url, TRequest? body, bool loginOnUnauthorized = true)
            => Send<TResponse>(() => http.PostAsJsonAsync(url, body), loginOnUnauthorized);

        private async Task<T?> Send<T>(Func<Task<HttpResponseMessage>> call, bool loginOnUnauthorized)
        {
            try
            {
                using var response = await call();
                // The redirect does not end the method: a 401 still falls through to the status
                // check below and returns default.
                if (response.StatusCode == HttpStatusCode.Unauthorized && loginOnUnauthorized)
                    navManager.NavigateToLogin();
                // A ContentLength of 0 catches empty success bodies, which ReadFromJsonAsync would
                // otherwise throw on. An unknown (null) length still goes on to deserialize.
                if (!response.IsSuccessStatusCode || response.Content.Headers.ContentLength == 0)
                    return default;
                return await response.Content.ReadFromJsonAsync<T>();
            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}
