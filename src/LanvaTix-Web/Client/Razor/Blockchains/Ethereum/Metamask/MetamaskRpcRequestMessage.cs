/*
 * Holds one JSON-RPC call for MetaMask. It is built through the constructor and passed whole to
 * MetaMaskSubmit of the interop processor.
 */
using System.Text.Json.Serialization;

namespace LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask
{
    /// <summary>
    /// A JSON-RPC request for MetaMask: { id, jsonrpc: "2.0", method, from, params }.
    /// </summary>
    public class MetamaskRpcRequestMessage
    {
        /// <summary>
        /// The params array takes the method's arguments in order, for example an
        /// EthereumDataInputParam for eth_sendTransaction. Id may be any JSON value, null included.
        /// </summary>
        public MetamaskRpcRequestMessage(object? id, string method, string from, params object[] parameters)
        {
            Id = id;
            Method = method;
            From = from;
            Params = parameters;
        }

        [JsonPropertyName("id")]
        public object? Id { get; set; }

        [JsonPropertyName("jsonrpc")]
        public string JsonRpc { get; set; } = "2.0";

        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("from")]
        public string From { get; set; }

        [JsonPropertyName("params")]
        public object[] Params { get; set; }
    }
}
