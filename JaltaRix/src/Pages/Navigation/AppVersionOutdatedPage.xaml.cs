/*
 * Offers two actions on a page: one hands the device a store-app URI chosen by the runtime
 * platform, the other pushes a ContactUsPage whose constructor flag depends on whether an auth
 * token is saved in AppSettings. Failures while navigating are sent to RaygunHelper rather than
 * left to escape the async handler.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.TPControls;
using JaltaRix.Pages.Support;
using JaltaRix.Data;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppVersionOutdatedPage : BaseContentPage
    {
        public AppVersionOutdatedPage() : base(true, false)
        {
            InitializeComponent();
        }

        private void RetryButton_Clicked(object sender, EventArgs e)
        {
            string url = "";
            // Android gets a market: scheme and iOS an itms-apps: scheme, so the launcher opens
            // each platform's own store app rather than a browser.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    url = "market://details?id=YOUR_ANDROID_PACKAGE_ID";
                    break;
                case Device.iOS:
                    url = "itms-apps://itunes.apple.com/us/app/dranevel/idYOUR_APP_STORE_ID";
                    break;
            }
            Launcher.OpenAsync(new Uri(url));
        }

        private async void ContactButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null or empty token counts as signed out, so ContactUsPage receives true; any
                // stored token gives false.
                if (String.IsNullOrEmpty(AppSettings.AuthToken))
                {
                    await PushNavigationPage(new ContactUsPage(true), false, false);
                }
                else
                {
                    await PushNavigationPage(new ContactUsPage(false), false, false);
                }
            }
            catch (Exception ex)
            {
                // An exception thrown out of an async void handler cannot be caught by its caller,
                // so it is reported here instead.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
