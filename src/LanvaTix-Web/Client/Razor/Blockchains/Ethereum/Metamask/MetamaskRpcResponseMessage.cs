using System.Text.Json.Serialization;

namespace LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask
{
    /// <summary>
    /// MetaMask's answer as interop.js returns it: { result } or { error: { code, message } }.
    /// </summary>
    public class MetamaskRpcResponseMessage
    {
        [JsonPropertyName("result")]
        public object? Result { get; set; }

        [JsonPropertyName("error")]
        public MetamaskRpcError? Error { get; set; }

        [JsonIgnore]
        public bool HasError => Error != null;
    }

    public class MetamaskRpcError
    {
        /// <summary>
        /// EIP-1193 error code; 4001 means the user rejected the request.
        /// </summary>
        [JsonPropertyName("code")]
        public int Code { get; set; }

        [JsonPropertyName("message")]
        public string? Message { get; set; }
    }
}
