/*
 * Composes a button's class string in a fixed order: base and theme, then size, then active, then
 * the caller's extra classes.
 */
using System.Text.RegularExpressions;
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;

namespace LanvaTix.Customer.Web.Client.Razor.Components
{
    /// <summary>
    /// The theme classes of a button: Theme.OutlineDark gives "btn--outline-dark", ButtonSize.Small "btn--sm".
    /// </summary>
    internal static class ButtonCss
    {
        public static string Of(Theme theme, ButtonSize? size, bool isActive, string? cssClass)
        {
            var css = "btn btn--" + Kebab(theme.ToString());
            if (size.HasValue)
            {
                css += " btn--" + SizeName(size.Value);
            }
            if (isActive)
            {
                css += " active";
            }
            // Whitespace-only extras are skipped, so the result never ends with a stray space.
            if (!string.IsNullOrWhiteSpace(cssClass))
            {
                css += " " + cssClass.Trim();
            }
            return css;
        }

        /// <summary>
        /// Medium and any undefined enum value both fall to md.
        /// </summary>
        private static string SizeName(ButtonSize size)
        {
            return size switch
            {
                ButtonSize.Small => "sm",
                ButtonSize.Large => "lg",
                _ => "md"
            };
        }

        private static string Kebab(string name)
        {
            // Inserts a hyphen before every capital except the first, then lowercases. For
            // example, OutlineDark becomes Outline-Dark and then outline-dark, while Primary stays
            // primary.
            return Regex.Replace(name, "(?<!^)([A-Z])", "-$1").ToLowerInvariant();
        }
    }
}
