/*
 * Holds the signed-in user's profile form and checks it with data annotation attributes. These
 * cover required names, length limits, and patterns on the user name, email, social fields and
 * website, plus a MustBeTrue attribute on IsUrlAvailable. A newly picked image travels as base64
 * text with its extension, beside the existing image URLs. IsCheckingUrl, IsUsernameLocked and
 * IsCreator carry no rules here.
 */
using System.ComponentModel.DataAnnotations;
using LanvaTix.Customer.Web.Shared.Attributes;

namespace LanvaTix.Customer.Web.Shared.Models.Api.Profile
{
    /// <summary>
    /// The signed-in user's own profile, read and saved by the profile page.
    /// </summary>
    public class UserProfileModel
    {
        /// <summary>
        /// The pattern allows 1 to 18 ASCII letters, digits or hyphens, so "my-name-1" passes,
        /// while "my_name" or a 19-character name fails. A null or empty value passes
        /// RegularExpression and is caught by Required instead, which also rejects whitespace-only
        /// text.
        /// </summary>
        [Required(ErrorMessage = "Username is required")]
        [RegularExpression("^[A-Za-z0-9-]{1,18}$", ErrorMessage = "Letters, numbers and hyphens only, at most 18 characters")]
        public string? Username { get; set; }

        [Required(ErrorMessage = "Display name is required")]
        [StringLength(50, ErrorMessage = "Display name can have at most 50 characters")]
        public string? DisplayName { get; set; }

        [StringLength(1000, ErrorMessage = "Bio can have at most 1000 characters")]
        public string? Description { get; set; }

        /// <summary>
        /// No attribute limits DescriptionHtml or the image fields, so only Description is held to
        /// 1000 characters.
        /// </summary>
        public string? DescriptionHtml { get; set; }
        public string? ImageUrlCover { get; set; }
        public string? ImageUrlProfile { get; set; }

        /// <summary>
        /// A newly picked cover image, base64, with its bare file extension (e.g. "png").
        /// </summary>
        public string? ImageBlobCover { get; set; }
        public string? ImageBlobCoverExtension { get; set; }

        /// <summary>
        /// A newly picked profile image, base64, with its bare file extension (e.g. "png").
        /// </summary>
        public string? ImageBlobProfile { get; set; }
        public string? ImageBlobProfileExtension { get; set; }

        /// <summary>
        /// null: not checked or not a valid username; false: taken; true: free (or the user's own).
        /// </summary>
        [MustBeTrue(ErrorMessage = "Username is not available")]
        public bool? IsUrlAvailable { get; set; }

        public bool IsCheckingUrl { get; set; }
        public bool IsUsernameLocked { get; set; }
        public bool IsCreator { get; set; }

        [StringLength(160, ErrorMessage = "At most 160 characters")]
        public string? QuesStyle { get; set; }

        [StringLength(160, ErrorMessage = "At most 160 characters")]
        public string? QuesHowGotStarted { get; set; }

        [StringLength(160, ErrorMessage = "At most 160 characters")]
        public string? QuestWhatMotivatesYou { get; set; }

        /// <summary>
        /// The pattern asks only for one @ with non-blank text on both sides and no whitespace, so
        /// "a@b" passes and "a@b@c" fails. An empty value passes, so the email is optional.
        /// </summary>
        [RegularExpression(@"^[^@\s]+@[^@\s]+$", ErrorMessage = "Enter a valid email address")]
        public string? Email { get; set; }

        public bool IsGetNotificationsActivity { get; set; }
        public bool IsGetNotificationsNews { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter your user name only, not a link")]
        public string? SocialTwitter { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter your user name only, not a link")]
        public string? SocialInstagram { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter your user name only, not a link")]
        public string? SocialFacebook { get; set; }

        [StringLength(100)]
        [RegularExpression(@"^[A-Za-z0-9_.@-]+$", ErrorMessage = "Enter your user name only, not a link")]
        public string? SocialMedium { get; set; }

        [StringLength(200)]
        [RegularExpression(@"^(https?://)?[^\s/:]+\.[^\s]+$", ErrorMessage = "Enter a web address, e.g. https://example.com")]
        public string? Website { get; set; }
    }
}
