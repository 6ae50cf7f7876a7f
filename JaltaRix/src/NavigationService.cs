/*
 * Forwards navigation calls to a wrapped INavigation, except pushes. Both PushAsync overloads hand
 * the page to the setDetail callback and return an already finished task. Awaiting a push
 * therefore never waits for the page to appear or for any animation. Pops, modal pushes, inserts,
 * removals and both stacks all go straight to the wrapped navigation. The constructor stores both
 * arguments as given, and every call later uses them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The navigation the gen-1 sidebar is given: pushing a page makes it the root page's detail
    /// (through the callback), everything else goes to the root page's own navigation.
    /// </summary>
    public class NavigationService : INavigation
    {
        private readonly INavigation _navigation;
        private readonly Action<Page, bool> _setDetail;

        public NavigationService(INavigation navigation, Action<Page, bool> setDetail)
        {
            _navigation = navigation;
            _setDetail = setDetail;
        }

        /// <summary>
        /// Runs the action through Device.InvokeOnMainThreadAsync. The returned task completes once
        /// the action has run on the main thread.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action)
        {
            return Device.InvokeOnMainThreadAsync(action);
        }

        /// <summary>
        /// Both stacks are read live from the wrapped navigation, so a page handed to the callback
        /// is in them only if the callback puts it there.
        /// </summary>
        public IReadOnlyList<Page> ModalStack => _navigation.ModalStack;

        public IReadOnlyList<Page> NavigationStack => _navigation.NavigationStack;

        /// <summary>
        /// The one-argument push always animates.
        /// </summary>
        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        public Task PushAsync(Page page, bool animated)
        {
            // The callback decides how the page is shown; its work is not awaited, because it
            // returns nothing.
            _setDetail(page, animated);
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before) => _navigation.InsertPageBefore(page, before);

        public Task<Page> PopAsync() => _navigation.PopAsync();

        public Task<Page> PopAsync(bool animated) => _navigation.PopAsync(animated);

        public Task<Page> PopModalAsync() => _navigation.PopModalAsync();

        public Task<Page> PopModalAsync(bool animated) => _navigation.PopModalAsync(animated);

        public Task PopToRootAsync() => _navigation.PopToRootAsync();

        public Task PopToRootAsync(bool animated) => _navigation.PopToRootAsync(animated);

        public Task PushModalAsync(Page page) => _navigation.PushModalAsync(page);

        public Task PushModalAsync(Page page, bool animated) => _navigation.PushModalAsync(page, animated);

        public void RemovePage(Page page) => _navigation.RemovePage(page);
    }
}
