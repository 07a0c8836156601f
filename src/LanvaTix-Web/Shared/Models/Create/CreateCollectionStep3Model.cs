/*
 * Holds the collection details form and checks it with data annotation attributes. The name, URL
 * and both images are required, the text fields have length limits, and the URL, social fields and
 * website must match patterns. The URL check and the uploads keep their state as plain properties:
 * CollectionUrlToCheck, IsUrlAvailable with its MustBeTrue attribute and IsCheckingUrl for the
 * URL, and a blob name, a URL and a list of names for each image.
 */
using System.ComponentModel.DataAnnotations;
using LanvaTix.Customer.Web.Shared.Attributes;

namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    /// <summary>
    /// The collection details form.
    /// </summary>
    public class CreateCollectionStep3Model
    {
        [Required(ErrorMessage = "Collection name is required")]
        [StringLength(45, ErrorMessage = "Collection name can have at most 45 characters")]
        public string? Name { get; set; }

        [StringLength(3072, ErrorMessage = "Description can have at most 3072 characters")]
        public string? Description { get; set; }

        /// <summary>
        /// The pattern sets no length, so StringLength gives the 100-character limit. "my-art-2024"
        /// passes, while "my art" and "my_art" fail.
        /// </summary>
        [Required(ErrorMessage = "Collection URL is required")]
        [StringLength(100, ErrorMessage = "Collection URL can have at most 100 characters")]
        [RegularExpression("^[A-Za-z0-9-]+$", ErrorMessage = "Letters, numbers and hyphens only")]
        public string? CollectionUrl { get; set; }

        /// <summary>
        /// The URL text being checked while the user types.
        /// </summary>
        public string? CollectionUrlToCheck { get; set; }

        /// <summary>
        /// null: not checked or not a valid URL; false: taken; true: free (or this collection's own).
        /// </summary>
        [MustBeTrue(ErrorMessage = "URL is not available")]
        public bool? IsUrlAvailable { get; set; }

        public bool IsCheckingUrl { get; set; }

        public string? CoverArtUrl { get; set; }

        /// <summary>
        /// The required check is on the blob name, not on CoverArtUrl, so the form is valid only
        /// once an upload has set a name; AvatarBlobName works the same way.
        /// </summary>
        [Required(ErrorMessage = "Upload a cover image")]
        public string? CoverArtBlobName { get; set; }

        /// <summary>
        /// An empty list by default; nothing in this class adds to it.
        /// </summary>
        public List<string> CoverArtSavedFilesTracker { get; set; } = new List<string>();

        public string? AvatarUrl { get; set; }

        [Required(ErrorMessage = "Upload an avatar")]
        public string? AvatarBlobName { get; set; }

        public List<string> AvatarUrlSavedFilesTracker { get; set; } = new List<string>();

        /// <summary>
        /// Largest image upload, in bytes (10 MB).
        /// </summary>
        public long NftMaxFileSize { get; set; } = 10 * 1024 * 1024;

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter the user name only, not a link")]
        public string? SocialTwitter { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter the user name only, not a link")]
        public string? SocialInstagram { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter the user name only, not a link")]
        public string? SocialFacebook { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter the user name only, not a link")]
        public string? SocialMedium { get; set; }

        /// <summary>
        /// This field uses the same pattern as the other social fields, so an invite code such as
        /// "abc123" passes but "x.gg/abc123" fails on the slash.
        /// </summary>
        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter the invite code only, not a link")]
        public string? SocialDiscord { get; set; }

        [StringLength(200)]
        [RegularExpression(@"^https?://[^\s/:]+\.[^\s]+$", ErrorMessage = "Enter a web address starting with http:// or https://")]
        public string? Website { get; set; }

        public List<string> Tags { get; set; } = new List<string>();
    }
}
