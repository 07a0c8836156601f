/*
 * Carries a transaction's call data and its sender and target addresses, serialized under the
 * lowercase keys data, from and to.
 */
using System.Text.Json.Serialization;

namespace LanvaTix.Customer.Web.Client.Razor.Blockchains.Ethereum.Metamask
{
    /// <summary>
    /// The transaction object of eth_sendTransaction.
    /// </summary>
    public class EthereumDataInputParam
    {
        [JsonPropertyName("data")]
        public string? Data { get; set; }

        [JsonPropertyName("from")]
        public string? From { get; set; }

        [JsonPropertyName("to")]
        public string? To { get; set; }
    }
}
