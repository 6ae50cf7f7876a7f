using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Services.Interfaces;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace JaltaRix.Classes.Navigation
{
    /// <summary>
    /// Pushes and removes pages on a page's Navigation stack and on the popup stack, keeping a
    /// double tap from opening the same page twice.
    /// </summary>
    public static class NavigationHelper
    {
        /// <summary>
        /// Without allowStacking, a page of the same type as the one on top is not pushed again.
        /// </summary>
        public static async Task PushPageAsync(INavigation navigation, Page page, bool allowStacking = false, bool animated = true)
        {
            if (!allowStacking && IsSameType(navigation.NavigationStack.LastOrDefault(), page))
                return;

            await navigation.PushAsync(page, animated);
        }

        /// <summary>
        /// The new page takes the place of the current one, so back leads to the page before it.
        /// </summary>
        public static async Task PushPageAndPopCurrentAsync(INavigation navigation, Page page)
        {
            var currentPage = navigation.NavigationStack.LastOrDefault();

            await navigation.PushAsync(page);

            if (currentPage != null)
                navigation.RemovePage(currentPage);
        }

        public static async Task PushModalAsync(INavigation navigation, Page page, bool logPageHit = false)
        {
            if (logPageHit)
                TrackPage(page);

            await navigation.PushModalAsync(page);
        }

        /// <summary>
        /// A page of the same type as the one being viewed (the top popup) is not pushed again,
        /// unless allowStacking is set or skipIfAlreadyViewingPage is false. Sub pages are
        /// screens, so their visit is tracked. justAppear shows the page without its animation.
        /// </summary>
        public static async Task PushPopupAsync(PopupPage page, bool allowStacking = false, bool isSubPage = false, bool justAppear = true, bool skipIfAlreadyViewingPage = true)
        {
            if (!allowStacking && skipIfAlreadyViewingPage && IsSameType(PopupNavigation.Instance.PopupStack.LastOrDefault(), page))
                return;

            if (isSubPage)
                TrackPage(page);

            await PopupNavigation.Instance.PushAsync(page, !justAppear);
        }

        public static void RemovePage(Page page, INavigation navigation)
        {
            if (navigation.NavigationStack.Contains(page))
                navigation.RemovePage(page);
        }

        /// <summary>
        /// Removes every page under currentPage, which becomes the only page of the stack.
        /// </summary>
        public static void ClearNavigationStack(INavigation navigation, Page currentPage)
        {
            foreach (var page in navigation.NavigationStack.ToList())
            {
                if (page != currentPage)
                    navigation.RemovePage(page);
            }
        }

        private static bool IsSameType(Page shown, Page page)
        {
            return shown != null && shown.GetType() == page.GetType();
        }

        private static void TrackPage(Page page)
        {
            try
            {
                Startup.ServiceProvider?.GetService<IEventTrackingService>()?.TrackAppNavigation(page.GetType().Name);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
