namespace LanvaTix.Customer.Web.Client.Business.DataClients
{
    /// <summary>
    /// JSON calls to the marketplace API. A failed call returns null; with loginOnUnauthorized an answer 401
    /// sends the browser to the sign-in page first.
    /// </summary>
    public interface IDataClient
    {
        Task<T?> Get<T>(string url, bool loginOnUnauthorized = true);

        Task<T?> Post<T>(string url, bool loginOnUnauthorized = true);

        Task<TResponse?> Post<TRequest, TResponse>(string url, TRequest? body, bool loginOnUnauthorized = true);
    }
}
