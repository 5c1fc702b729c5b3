/*
 * Wraps an INavigation so a push becomes a call to the supplied replacement callback, while both
 * stack lists and every other navigation member are read from or forwarded to the wrapped
 * instance. The wrapper itself never pushes onto that instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation
{
    /// <summary>
    /// Navigation handed to the side menu: a push shows the page as the new detail through
    /// pushReplacement; everything else goes to the inner navigation.
    /// </summary>
    public class NavigationService : INavigation
    {
        readonly INavigation _inner;
        readonly Action<Page, bool> _pushReplacement;

        public NavigationService(INavigation inner, Action<Page, bool> pushReplacement)
        {
            _inner = inner;
            _pushReplacement = pushReplacement;
        }

        /// <summary>
        /// A static helper outside INavigation that uses neither field; it only hands the action to
        /// Device.InvokeOnMainThreadAsync.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

        public IReadOnlyList<Page> ModalStack => _inner.ModalStack;
        public IReadOnlyList<Page> NavigationStack => _inner.NavigationStack;

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            // The returned task is already complete, so awaiting PushAsync does not wait for the
            // callback's page to appear.
            _pushReplacement(page, animated);
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before) => _inner.InsertPageBefore(page, before);
        public Task<Page> PopAsync() => _inner.PopAsync();
        public Task<Page> PopAsync(bool animated) => _inner.PopAsync(animated);
        public Task<Page> PopModalAsync() => _inner.PopModalAsync();
        public Task<Page> PopModalAsync(bool animated) => _inner.PopModalAsync(animated);
        public Task PopToRootAsync() => _inner.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => _inner.PopToRootAsync(animated);
        public Task PushModalAsync(Page page) => _inner.PushModalAsync(page);
        public Task PushModalAsync(Page page, bool animated) => _inner.PushModalAsync(page, animated);
        public void RemovePage(Page page) => _inner.RemovePage(page);
    }
}
