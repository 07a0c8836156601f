/*
 * Keeps the list of visible toasts and wraps the modal, upload and scroll functions of interop.js.
 * ShowToast adds a toast, raises ToastsChanged and starts a detached timer that removes the toast
 * after five seconds. CloseToast removes a toast early and raises the event only if it was still
 * listed. Every list access holds the lock, and readers get a snapshot.
 */
using LanvaTix.Customer.Web.Client.Razor.Globals.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace LanvaTix.Customer.Web.Client.Razor.Processors
{
    public class ComponentsProcessor : IComponentsProcessor
    {
        /// <summary>
        /// How long a toast stays on screen.
        /// </summary>
        private static readonly TimeSpan ToastDuration = TimeSpan.FromSeconds(5);

        private readonly IJSRuntime _js;
        private readonly List<ToastMessage> _toasts = new();

        public ComponentsProcessor(IJSRuntime js)
        {
            _js = js;
        }

        public event Action? ToastsChanged;

        public IReadOnlyList<ToastMessage> Toasts
        {
            get
            {
                lock (_toasts)
                {
                    // Returns a copy, so a host enumerating it cannot collide with a timer's
                    // removal.
                    return _toasts.ToArray();
                }
            }
        }

        public Task ShowToast(ToastType type, string message)
        {
            var toast = new ToastMessage { Type = type, Message = message };
            lock (_toasts)
            {
                _toasts.Add(toast);
            }
            ToastsChanged?.Invoke();
            // Not awaited, so ShowToast returns at once while the delay runs on.
            _ = CloseLater(toast);
            return Task.CompletedTask;
        }

        public void CloseToast(ToastMessage toast)
        {
            bool removed;
            lock (_toasts)
            {
                // Remove matches by reference. A toast closed by hand and then again by its timer
                // therefore raises the event only once.
                removed = _toasts.Remove(toast);
            }
            if (removed)
            {
                ToastsChanged?.Invoke();
            }
        }

        private async Task CloseLater(ToastMessage toast)
        {
            await Task.Delay(ToastDuration);
            CloseToast(toast);
        }

        public async Task CreateModal(ElementReference modal)
        {
            await _js.InvokeVoidAsync("interop.createModal", modal);
        }

        public async Task ToggleModal(bool show, ElementReference modal)
        {
            await _js.InvokeVoidAsync("interop.toggleModal", show, modal);
        }

        public async Task ClickUpload(ElementReference element)
        {
            await _js.InvokeVoidAsync("interop.clickUpload", element);
        }

        public async Task ScrollToItem(string id)
        {
            await _js.InvokeVoidAsync("interop.scrollToItem", id);
        }
    }
}
