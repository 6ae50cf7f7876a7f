/*
 * Wraps pages in NavigationPage instances. The general Create applies white bar text and a bar
 * color that defaults to teal, while the web-view variant keeps the default bar styling.
 */
using System;
using JaltaRix.Pages;
using JaltaRix.Pages.Templates;
using Xamarin.Forms;

namespace JaltaRix
{
    public static class NavigationPageHelper
    {
        public static NavigationPage Create(Page page, Color? navBarColor = default(Color?))
        {
            try
            {
                // Only a null color gets the default; any color the caller passes is kept.
                if (navBarColor == null)
                {
                    navBarColor = Color.FromHex("#0A6968"); // Teal Tint
                }

                var navPage = new NavigationPage(page)
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = navBarColor.Value,
                };

                return navPage;
            }
            catch (Exception ex)
            {
                // The error is reported, then rethrown unchanged, so callers still see the
                // failure.
                RaygunHelper.SendInBackground(ex);
                throw;
            }
        }

        public static NavigationPage CreateWebViewPage(string url)
        {
            return new NavigationPage(new WebViewPage(url, null));
        }
    }
}
