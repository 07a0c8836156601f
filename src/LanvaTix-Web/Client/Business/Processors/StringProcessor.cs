using System.Text.RegularExpressions;

namespace LanvaTix.Customer.Web.Client.Business.Processors
{
    public static class StringProcessor
    {
        /// <summary>
        /// Letters, digits and hyphens, at most 18 characters.
        /// </summary>
        public static bool IsValidUsername(string? username)
        {
            return !string.IsNullOrEmpty(username) && Regex.IsMatch(username, "^[A-Za-z0-9-]{1,18}$");
        }

        /// <summary>
        /// The first and last six characters of a wallet address.
        /// </summary>
        public static string ShortenWalletAddress(string? address)
        {
            if (string.IsNullOrEmpty(address) || address.Length <= 14)
                return address ?? "";
            return $"{address[..6]}...{address[^6..]}";
        }
    }
}
