/*
 * Body of the sign-in POST: the chain, the kind of wallet and the wallet's address.
 */
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Authentication
{
    public class LoginModel
    {
        public Blockchain Chain { get; set; }
        public WalletLogin Wallet { get; set; }
        public string WalletAddress { get; set; } = string.Empty;
    }
}
