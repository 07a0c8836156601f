using System.ComponentModel.DataAnnotations;

namespace LanvaTix.Customer.Web.Shared.Models.Create.CreateSingleModel
{
    /// <summary>
    /// A wallet a listing is reserved for.
    /// </summary>
    public class Wallet
    {
        [Required(ErrorMessage = "Enter a wallet address")]
        [RegularExpression("^[A-Za-z0-9]+$", ErrorMessage = "Enter a valid wallet address")]
        public string? Address { get; set; }
    }
}
