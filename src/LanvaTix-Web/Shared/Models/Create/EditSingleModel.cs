/*
 * Holds the edit NFT form: identifying values the page shows and sends back, plus the editable alt
 * text, external link and tags, which are checked by data annotation attributes.
 */
using System.ComponentModel.DataAnnotations;
using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    /// <summary>
    /// The edit NFT form.
    /// </summary>
    public class EditSingleModel
    {
        public string Guid { get; set; } = string.Empty;
        public string NftName { get; set; } = string.Empty;
        public string CollectionName { get; set; } = string.Empty;
        public int CollectionId { get; set; }
        public Blockchain Blockchain { get; set; }
        public bool IsLataMinting { get; set; }
        public bool IsCanBurn { get; set; }

        [StringLength(255, ErrorMessage = "Alternative text can have at most 255 characters")]
        public string? NftAltText { get; set; }

        [StringLength(500)]
        [RegularExpression(@"^https?://[^\s/:]+\.[^\s]+$", ErrorMessage = "Enter a web address starting with http:// or https://")]
        public string? NftExternalLink { get; set; }

        public List<string> NftTags { get; set; } = new List<string>();
    }
}
