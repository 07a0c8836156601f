namespace LanvaTix.Customer.Web.Client.Razor.Components
{
    /// <summary>
    /// Client settings for the session. NavigationCanNavigateBack turns true once the user has moved between
    /// pages of the app, so "Go Back" has a page of ours to return to.
    /// </summary>
    public class AppSettings
    {
        public bool NavigationCanNavigateBack { get; set; }
    }
}
