using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using Microsoft.AspNetCore.Components;

namespace LanvaTix.Customer.Web.Client.Razor.Processors
{
    /// <summary>
    /// Toasts (shown by the ToastHost of the layouts) and the Bootstrap helpers of interop.js.
    /// </summary>
    public interface IComponentsProcessor
    {
        /// <summary>
        /// Raised when a toast is added or removed.
        /// </summary>
        event Action? ToastsChanged;

        /// <summary>
        /// The toasts shown now, oldest first.
        /// </summary>
        IReadOnlyList<ToastMessage> Toasts { get; }

        /// <summary>
        /// Shows a toast; it goes away by itself after a few seconds. Returns at once.
        /// </summary>
        Task ShowToast(ToastType type, string message);

        void CloseToast(ToastMessage toast);

        Task CreateModal(ElementReference modal);

        Task ToggleModal(bool show, ElementReference modal);

        /// <summary>
        /// Clicks the file input inside the element, which opens the file picker.
        /// </summary>
        Task ClickUpload(ElementReference element);

        Task ScrollToItem(string id);
    }

    public class ToastMessage
    {
        public ToastType Type { get; set; }

        public string Message { get; set; } = string.Empty;
    }
}
