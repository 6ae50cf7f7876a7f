// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Keeps the popup stack. A pushed page goes on top, gets the application's main page as Parent (as the library
    /// sets on Android, so the popup's Navigation is the main page's and app resources reach it) and Appearing, then its
    /// animation runs between OnAppearingAnimationBegin and OnAppearingAnimationEnd. A page leaving runs
    /// OnDisappearingAnimationBegin and its animation, gets Disappearing, leaves the stack and loses its Parent.
    /// The phone host shows the top page over the main page.
    /// </summary>
    internal class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        // Pages on their way out, so a second removal of the same page while the first runs does nothing.
        private readonly HashSet<PopupPage> _leaving = new HashSet<PopupPage>();

        public PopupNavigationImpl()
        {
            PopupStack = _stack.AsReadOnly();
        }

        public ReadOnlyCollection<PopupPage> PopupStack { get; }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            lock (_stack)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page is on the popup stack already.");
                }

                _stack.Add(page);
            }

            var animation = animate ? page.Animation : null;
            animation?.Preparing(page.Content, page);

            if (Application.Current != null)
            {
                page.Parent = Application.Current.MainPage;
            }

            page.SendAppearing();
            page.SendAppearingAnimationBegin();
            if (animation != null)
            {
                await animation.Appearing(page.Content, page);
            }

            page.SendAppearingAnimationEnd();
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_stack)
            {
                top = _stack.LastOrDefault(p => !_leaving.Contains(p));
            }

            if (top == null)
            {
                throw new InvalidOperationException("There is no page on the popup stack.");
            }

            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (_stack)
            {
                pages = _stack.Where(p => !_leaving.Contains(p)).Reverse().ToArray();
            }

            foreach (var page in pages)
            {
                await RemovePageAsync(page, animate);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            lock (_stack)
            {
                if (!_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page is not on the popup stack.");
                }

                if (!_leaving.Add(page))
                {
                    return;
                }
            }

            var animation = animate ? page.Animation : null;
            try
            {
                page.SendDisappearingAnimationBegin();
                if (animation != null)
                {
                    await animation.Disappearing(page.Content, page);
                }

                page.SendDisappearing();
            }
            finally
            {
                lock (_stack)
                {
                    _stack.Remove(page);
                    _leaving.Remove(page);
                }

                page.Parent = null;
                animation?.Disposing(page.Content, page);
            }
        }
    }
}
