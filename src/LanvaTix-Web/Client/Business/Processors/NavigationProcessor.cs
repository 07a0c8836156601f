using Microsoft.AspNetCore.Components;

namespace LanvaTix.Customer.Web.Client.Business.Processors
{
    public static class NavigationProcessor
    {
        /// <summary>
        /// Goes to the sign-in page, which comes back to the current page once signed in.
        /// </summary>
        public static void NavigateToLogin(this NavigationManager navManager)
        {
            navManager.NavigateTo($"/login?returnurl={Uri.EscapeDataString(navManager.ToBaseRelativePath(navManager.Uri))}");
        }
    }
}
