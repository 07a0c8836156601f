/*
 * Empty component carrying the LayoutDashboard layout attribute; its render method adds nothing to
 * the render tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanvaTix.Customer.Web.Client.Shared;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    [Layout(typeof(LayoutDashboard))]
    public class _Imports : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }
}
