/*
 * Shows the about screen and handles its taps. The contact, terms and privacy links open through
 * the IAttachmentDownloader service on iOS and are pushed as a WebViewPage on other platforms. The
 * version tap shows an alert with the build version and the notification registration state. The
 * register button runs hub registration behind a loading dialog. Every handler is async void and
 * sends its exceptions to RaygunHelper instead of letting them escape.
 */
using Acr.UserDialogs;
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();

            // Keeps the table clear of the notch and home indicator on iOS.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

        }

        /// <summary>
        /// On iOS the link opens through the platform service; elsewhere it loads in an in-app web
        /// page.
        /// </summary>
        private async void HelpLabelTapGestureRecognizer_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The platform check is an exact string match, so every platform other than iOS,
                // Android included, takes the in-app web page branch.
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.ContactUsLinkApp);
                }
                else
                {
                    await Navigation.PushAsync(new WebViewPage(AppSettings.ContactUsLinkApp, "Contact Us"));
                }
            }
            catch (Exception ex)
            {
                // An async void handler has no caller to catch an exception, so it is reported
                // here and the tap simply does nothing more.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This handler follows the contact handler's pattern, with the terms link and a "Terms of
        /// Service" title for the web page.
        /// </summary>
        private async void TermsLabelTapGestureRecognizer_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
                }
                else
                {
                    await Navigation.PushAsync(new WebViewPage(AppSettings.TermsOfServiceLinkApp, "Terms of Service"));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This handler follows the same pattern again, with the privacy policy link and its own
        /// title.
        /// </summary>
        private async void PolicyLabelTapGestureRecognizer_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
                }
                else
                {
                    await Navigation.PushAsync(new WebViewPage(AppSettings.PrivacyPolicyLinkApp, "Privacy Policy"));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VersionInfoLabelTapGestureRecognizer_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                string appVersion = DependencyService.Get<IBuildInfo>().Version;
                // For example, version 2.3 with a stored registration ID gives three lines: "App
                // Version: 2.3", "Notifications Registered", then the tag line.
                string message = "App Version: " + appVersion;

                // An empty registration ID is treated as unregistered, and then no tag is shown.
                if( !string.IsNullOrEmpty(AppSettings.HubRegistrationID))
                {
                    message += "\nNotifications Registered";
                    // Shows the tag this user's notifications are routed by, for support checks.
                    message += string.Format("\nNotification Tag: {0}", HubRegistrationHelper.GetUserHubTag());
                }
                else
                {
                    message += "\nNotifications Unregistered";
                }

                // The alert is awaited, so an exception it raises reaches the catch below and is
                // reported.
                await AlertHelper.DisplayAlertAsync(this, "Application Information", message, "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnHubRegister_ClickedAsync(object sender, EventArgs e)
        {
            // The loading dialog blocks the screen while registration runs.
            var dlgLoading = UserDialogs.Instance.Loading("Registering");
            // The loading dialog is hidden even if Register throws.
            try
            {
                // Success shows no message, and failure is only reported to Raygun, so the closing
                // of the loading dialog is the user's only feedback.
                await HubRegistrationHelper.Register();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
    }
}
