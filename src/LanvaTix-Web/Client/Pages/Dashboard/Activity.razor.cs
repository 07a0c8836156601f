/*
 * Renders the signed-in dashboard activity page as a fixed block of HTML under a localized browser
 * title. BuildRenderTree emits three things in order: a PageTitle whose content joins two
 * localized strings with a separator, a PageClassComponent given an empty CssClass, and the
 * constant markup with two collapsible sections of filter checkboxes and tables. No field,
 * parameter or event handler feeds the markup, so each render gives the same output apart from the
 * localized title text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace LanvaTix.Customer.Web.Client.Pages.Dashboard
{
    /// <summary>
    /// The router reads these attributes, so changing the URL, the wrapping layout or the access
    /// rule for this page means editing them here; /dashboard/activity is the one route declared
    /// for it.
    /// </summary>
    [Authorize]
    [Layout(typeof(Shared.LayoutDashboard))]
    [Route("/dashboard/activity")]
    public class Activity : Razor.Components.PrivezoPageComponent
    {
        /// <summary>
        /// Raw HTML passed to AddMarkupContent, so it is inserted without HTML encoding and Blazor
        /// treats it as a single opaque frame: none of its elements can carry Blazor bindings or
        /// event handlers. Each collapse button's data-bs-target must match the id of the section
        /// it toggles (#accordionActiveOffer, #accordionMyActivity); renaming one side alone leaves
        /// the button doing nothing. Both sections start open because they carry the show class and
        /// aria-expanded="true". The Active Offers table has nine header cells, the last two empty
        /// for the Counter and Accept buttons, and each body row must keep that count; My Activity
        /// rows have five.
        /// </summary>
        private const string BodyMarkup = "<div class=\"dashboard--activity\"><div class=\"body-content-wrapper\"><div class=\"body-content-item item-active-offers\"><div class=\"accordion-wrapper\"><div class=\"title-bar\"><h2 class=\"header-title\">Active Offers</h2>\n        <button class=\"collapsible-button\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#accordionActiveOffer\" aria-expanded=\"true\" aria-controls=\"accordionActiveOffer\"><i class=\"icon icon-up-arrow\"></i></button></div>\n    \n    <div id=\"accordionActiveOffer\" class=\"accordion-collapse collapse show\"><div class=\"body-wrapper\"><div class=\"table-filter\"><label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-arrow-top-right\"></i>\n                <span>Offers Made </span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-arrow-bottom-left\"></i>\n                <span>Offers Received</span></span></label></div>\n    \n    <div class=\"privezo-table privezo-table--activity\"><table class=\"table\"><thead><tr><th>Item</th>\n        <th>Unit Price</th>\n        <th>USD Unit Price</th>\n        <th>Floor Difference</th>\n        <th>From</th>\n        <th>Expiration</th>\n        <th>Received/ Sent</th>\n        <th></th>\n        <th></th></tr></thead>\n    <tbody><tr><td><a href=\"#\" class=\"activity-value--item text-with-img\"><img class=\"item-thumbnail img--before\" src=\"../img/thumbnail-sm.png\" alt=\"thumbnail\">Bag of\n                Money by Eddie\n            </a></td>\n        <td><span class=\"activity-value--price table-content-num text-with-icon\"><i class=\"icon--before icon icon-eth\"></i>0.012\n            </span></td>\n        <td><span class=\"activity-value--usd-price table-content-num text-with-icon\"><i class=\"icon--before icon icon-eth\"></i>0.012\n            </span></td>\n        <td><span class=\"activity-value--floor-difference\">\n                9.4%\n                Above\n            </span></td>\n        <td><a href=\"#\" class=\"activity-value--from\">SampleArtist</a></td>\n        <td><span class=\"activity-value--expiration\">\n                in a Day\n            </span></td>\n        <td><span class=\"activity-value--received-sent\">\n                5 Days Ago\n            </span></td>\n        <td><button class=\"btn btn--sm btn--outline-dark activity-value--Counter\"><span class=\"btn-text\">\n                    Counter\n                </span></button></td>\n        <td><button class=\"btn btn--sm btn--outline-gray activity-value--accept\"><span class=\"btn-text\">\n                    Accept\n                </span></button></td></tr></tbody></table></div></div></div></div></div>\n    \n    <div class=\"body-content-item item-my-activity\"><div class=\"accordion-wrapper\"><div class=\"title-bar\"><h2 class=\"header-title\">My Activity</h2>\n        <button class=\"collapsible-button\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#accordionMyActivity\" aria-expanded=\"true\" aria-controls=\"accordionMyActivity\"><i class=\"icon icon-up-arrow\"></i></button></div>\n    \n    <div id=\"accordionMyActivity\" class=\"accordion-collapse collapse show\"><div class=\"body-wrapper\"><div class=\"table-filter\"><label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-tag-2\"></i>\n                <span>Listings</span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-swap-horizontal\"></i>\n                <span>Transfers</span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-money-bag\"></i>\n                <span>Offers</span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-cart-sale\"></i>\n                <span>Sales</span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-receipt\"></i>\n                <span>Purchases</span></span></label>\n        <label class=\"form-checkbox-label\"><input class=\"form-checkbox-field\" type=\"checkbox\">\n            <i class=\"form-checkbox-button\"></i>\n            <span class=\"text\"><i class=\"icon icon-energy-2\"></i>\n                <span>Burns</span></span></label></div>\n    \n    <div class=\"privezo-table privezo-table--activity\"><table class=\"table\"><thead><tr><th>Event</th>\n        <th>Price</th>\n        <th>To</th>\n        <th>From</th>\n        <th>Date</th></tr></thead>\n    <tbody><tr><td><span class=\"activity-value--event text-with-icon\"><i class=\"icon--before icon icon-tag-2\"></i>List\n            </span></td>\n        <td><span class=\"activity-value--price table-content-num text-with-icon\"><i class=\"icon--before icon icon-eth\"></i>0.012\n            </span></td>\n        <td><a class=\"activity-value--to\" href=\"#\">\n                ThisIs_a_longUserName2\n            </a></td>\n        <td><a class=\"activity-value--from\" href=\"#\">SampleArtist</a></td>\n        <td><span class=\"activity-value--date text-with-icon\">\n                3 Years and 9 Months Ago\n                <a href=\"#\" target=\"_blank\" class=\"external-link\"><i class=\"icon--after icon icon-launch\"></i></a></span></td></tr>\n    <tr><td><span class=\"activity-value--event text-with-icon\"><i class=\"icon--before icon icon-swap-horizontal\"></i>Transfer\n            </span></td>\n        <td><span class=\"activity-value--price table-content-num text-with-icon\"><i class=\"icon--before icon icon-eth\"></i>0.012\n            </span></td>\n        <td><a class=\"activity-value--to\" href=\"#\">\n                ThisIs_a_longUserName2\n            </a></td>\n        <td><a class=\"activity-value--from\" href=\"#\">SampleArtist</a></td>\n        <td><span class=\"activity-value--date text-with-icon\">\n                3 Years and 9 Months Ago\n                <a href=\"#\" target=\"_blank\" class=\"external-link\"><i class=\"icon--after icon icon-launch\"></i></a></span></td></tr>\n    <tr><td><span class=\"activity-value--event text-with-icon\"><i class=\"icon--before icon icon-money-bag\"></i>Offer\n            </span></td>\n        <td><span class=\"activity-value--price table-content-num text-with-icon\"><i class=\"icon--before icon icon-eth\"></i>0.012\n            </span></td>\n        <td><a class=\"activity-value--to\" href=\"#\">\n                ThisIs_a_longUserName2\n            </a></td>\n        <td><a class=\"activity-value--from\" href=\"#\">SampleArtist</a></td>\n        <td><span class=\"activity-value--date text-with-icon\">\n                3 Years and 9 Months Ago\n                <a href=\"#\" target=\"_blank\" class=\"external-link\"><i class=\"icon--after icon icon-launch\"></i></a></span></td></tr></tbody></table></div></div></div></div></div></div></div>";

        /// <summary>
        /// base.BuildRenderTree is not called, so this method alone decides what the page shows,
        /// and it rebuilds the whole tree on every render in the same fixed order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literals that rise in source order; the diff matches frames
            // between renders by them, so each call site keeps its own fixed number rather than a
            // computed or reused one.
            builder.OpenComponent<PageTitle>(0);
            // ChildContent is PageTitle's content slot; the lambda runs with its own builder when
            // PageTitle renders, so the three pieces below form the document title. If "PageTitle"
            // resolves to "Site", the title reads "Activity | Site".
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                // A key with no resource entry yields its own name, so "Activity" shows as is rather
                // than failing.
                title.AddContent(2, Localizer["Activity"]);
                // The separator is a plain literal, not localized, so it is the same in every
                // culture.
                title.AddContent(3, " | ");
                // The same "PageTitle" key supplies the suffix that Collections and Favorites
                // append too.
                title.AddContent(4, Localizer["PageTitle"]);
            }));
            // The component must be closed before sibling content is added, or the following
            // frames would be nested inside it.
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\n\n");
            // PageClassComponent is handed an empty CssClass, so this page requests no extra
            // class; what the component does with the value is decided inside it.
            builder.OpenComponent<Razor.Components.PageClassComponent>(6);
            builder.AddAttribute(7, "CssClass", "");
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n");
            // The body goes last so it follows the title and class components. Because the string
            // is identical on every render, the diff finds no change in this frame and leaves the
            // existing DOM, including any collapse state Bootstrap has set, untouched.
            builder.AddMarkupContent(9, BodyMarkup);
        }
    }
}
