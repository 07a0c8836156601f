using Microsoft.AspNetCore.Components;

namespace LanvaTix.Customer.Web.Client.Razor.Components
{
    /// <summary>
    /// Open/closed state of the dropdowns, kept in C# (no Bootstrap script): the toggle opens and closes the menu,
    /// a click on an item or outside the menu closes it.
    /// </summary>
    public abstract class DropDownComponentBase : ComponentBase
    {
        protected bool IsOpen { get; set; }

        protected string ShowCss => IsOpen ? "show" : string.Empty;

        /// <summary>
        /// Closes the menu when it is open. The pages call it after an item was chosen; the menu may already have
        /// closed on that click, and then it stays closed.
        /// </summary>
        public Task ToggleMenu()
        {
            if (IsOpen)
            {
                IsOpen = false;
                StateHasChanged();
            }
            return Task.CompletedTask;
        }

        protected void Toggle()
        {
            IsOpen = !IsOpen;
        }

        protected void Close()
        {
            IsOpen = false;
        }
    }
}
