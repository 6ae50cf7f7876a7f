/*
 * Code-behind for an information screen whose tap and click handlers each open a destination or
 * show information. Each handler wraps its work in try/catch and reports exceptions through
 * RaygunHelper.SendInBackground instead of letting them leave the handler. Terms and privacy links
 * open through a dependency-service URL opener on iOS and in an in-app WebViewPage on other
 * platforms. The version handler builds a message from AppInfo and the stored hub registration id.
 * The re-register button disables itself and shows a loading dialog around
 * PushNotificationHelper.Register_Async, then re-enables itself and reports the outcome.
 */
using System;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using JaltaRix.Data;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint;
using FFImageLoading.Forms;
using Acr.UserDialogs;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Navigation;
using JaltaRix.Pages.Templates;
using JaltaRix.Pages.Support;
using System.Diagnostics.CodeAnalysis;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class AboutPage : BaseContentPage
    {
        #region Constructor
		public AboutPage() : base(true, false)
		{
			InitializeComponent ();
            // Keep page content within the safe area on iOS
            On<iOS>().SetUseSafeArea(true);


        }
		#endregion
		#region codeBehind events
        /// <summary>
        /// Because this handler is async void, no caller can observe a thrown exception, so the
        /// catch below is where any navigation failure ends up.
        /// </summary>
        private async void HelpLabelTapGestureRecognizer_OnTappedAsync(object sender, System.EventArgs e)
        {
            try
            {
                await PushNavigationPage(new ContactUsPage(false), false, false);                

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private async void TermsLabelTapGestureRecognizer_OnTappedAsync(object sender, System.EventArgs e)
        {
            try
            {
                // iOS hands the link to a platform URL opener, while other platforms push an
                // in-app web page onto this page's navigation stack with a fixed title.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
                }
                else
                {
                    await Navigation.PushAsync(new JaltaRix.Pages.Templates.WebViewPage(AppSettings.TermsOfServiceLinkApp, "Terms of Service"));

                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private async void PolicyLabelTapGestureRecognizer_OnTappedAsync(object sender, System.EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
                }
                else
                {
                    await Navigation.PushAsync(new JaltaRix.Pages.Templates.WebViewPage(AppSettings.PrivacyPolicyLinkApp, "Privacy Policy"));

                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private async void VersionInfoLabelTapGestureRecognizer_OnTappedAsync(object sender, System.EventArgs e)
        {
            try
            {
                // Each piece of the message goes on its own line, for example "App Version: x",
                // then "Build Code: y", then the registration line.
                string version = AppInfo.VersionString;
                string build = AppInfo.BuildString;
                string clientInfo = "";

                //Get registration result
                DependencyService.Get<IPushNotificationService>().GetRegistration();
                clientInfo += $"App Version: {version}";
                clientInfo += $"\nBuild Code: {build}";


                // Registration is judged only by whether a hub registration id is stored, so a
                // null or empty id shows "Not Registered" even if the device could still receive
                // notifications.
                if (!string.IsNullOrEmpty(AppSettings.HubRegistrationID))
                {
                    clientInfo += "\nNotifications Registered To This Phone";
                }
                else
                {
                    clientInfo += "\nNotifications Not Registered";
                }

                await AlertHelper.DisplayAlertAsync(this, "Application Information", clientInfo, "OK");

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnHubRegister_ClickedAsync(object sender, System.EventArgs e)
        {
            // The button is disabled to block repeat taps while a registration is in progress, and
            // only when the sender really is a Button.
            if (sender is Button)
            {
                ((Button)sender).IsEnabled = false;
            }

            // Stays false if Register_Async throws, so the finally block then shows the failure
            // alert.
            var success = false;
            IProgressDialog dlgLoading = null;

            try
            {
                dlgLoading = UserDialogs.Instance.Loading("Registering");
                success = await PushNotificationHelper.Register_Async();
                // The dialog is hidden on both the success and exception paths; the
                // null-conditional covers a failure inside Loading before the dialog is assigned.
                dlgLoading?.Hide();

            }
            catch (Exception ex)
            {
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // The button is re-enabled and an outcome alert is shown only for a Button sender,
                // so other senders get no feedback.
                if (sender is Button)
                {
                    ((Button)sender).IsEnabled = true;
                    if (success)
                    {
                        await DisplayAlert("Success", "Successfully reregistered Push Notifications.", "OK");

                    }
                    else
                    {
                        await DisplayAlert("Error", "Failed to reregister Push Notifications.", "OK");

                    }
                }
            }
        }
        private async void CallingConsentLabelTapGestureRecognizer_OnTappedAsync(object sender, System.EventArgs e)
        {
            try
            {
                // Any failure while showing the consent popup is reported in the background rather
                // than shown to the user.
                await ShowPopupPageAsync(new CallingAgreementPopover(true));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
