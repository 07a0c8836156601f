/*
 * Renders a single description paragraph. It tells the user that signing in with the given
 * blockchain links that account to their marketplace profile.
 */
using Microsoft.AspNetCore.Components;
using LanvaTix.Customer.Web.Shared.Enums;

using Humanizer;

namespace LanvaTix.Customer.Web.Client.Pages.Login.Components;

public class SignInLinkMessage : ComponentBase
{
    [Parameter]
    public Blockchain LoginBlockchain { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "p");
        __builder.AddAttribute(1, "class", "description");
        __builder.AddMarkupContent(2, "\n    Signing in to ");
        // Humanizer turns the enum member into readable text, for example splitting a PascalCase
        // member name into space-separated words.
        __builder.AddContent(3, LoginBlockchain.Humanize());
        __builder.AddMarkupContent(4, " will link the account to your Privezo Marketplace profile, you can then sign in with any linked account to use the marketplace.\n ");
        __builder.CloseElement();
    }
}
