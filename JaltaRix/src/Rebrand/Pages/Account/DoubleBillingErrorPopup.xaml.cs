/*
 * A popup that tells the user they hold a duplicate subscription and lets them open where each one
 * is managed. The constructor reads the DuplicateSubscriptionError value, fills one or two labels
 * and wires each label's tap to either the website handler or the Apple handler. With NoError both
 * labels are blanked and no taps are wired. The website handler first fetches a temporary web
 * token from TokenApiService, then URL-encodes it into the account settings address and opens that
 * in a browser.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoubleBillingErrorPopup : BasePopupPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor; only GoToWebsite uses it.
        /// </summary>
        private readonly TokenApiService _tokenApiService;

        public DoubleBillingErrorPopup(DuplicateSubscriptionError ErrorType)
        {
            InitializeComponent();
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();

            try
            {
                // Labels that a case does not set keep the text given in the XAML. For example,
                // AppleOnly sets only Subscription1Label and wires no tap on the second label.
                switch (ErrorType)
                {
                    case DuplicateSubscriptionError.AppleAndWebsite:
                        Subscription1Label.Text = "DraneVel.com";
                        Subscription2Label.Text = "Apple App Store";
                        // For AppleAndWebsite the first label opens the website and the second
                        // opens Apple subscription management.
                        Subscription1LabelEvent.Tapped += GoToWebsite;
                        Subscription2LabelEvent.Tapped += ManageAppleSubscription;
                        break;
                    case DuplicateSubscriptionError.AppleOnly:
                        Subscription1Label.Text = "Apple App Store";
                        Subscription1LabelEvent.Tapped += ManageAppleSubscription;
                        break;
                    case DuplicateSubscriptionError.WebsiteOnly:
                        Subscription1Label.Text = "DraneVel.com";
                        Subscription1LabelEvent.Tapped += GoToWebsite;
                        break;
                    case DuplicateSubscriptionError.NoError:
                        Subscription1Label.Text = string.Empty;
                        Subscription2Label.Text = string.Empty;
                        break;
                }
            }
            catch (Exception e)
            {
                // A failure while setting up the labels is reported and swallowed, so the popup
                // can still appear only partly set up.
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // Removes the topmost popup from the plugin's navigation stack, which is this
                // popup while it is frontmost.
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void OpenAppleSupportButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // TryOpenAsync returns false when nothing can handle the address, and that result
                // is ignored here.
                await Launcher.TryOpenAsync(new Uri("https://support.apple.com/billing"));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();

        }

    private async void ManageAppleSubscription(object sender, EventArgs e)
        {
            try
            {
                // Opens the App Store subscription-management page through the itms-apps scheme;
                // the boolean result is ignored.
                await Xamarin.Essentials.Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void GoToWebsite(object sender, EventArgs e)
        {
            // The token is passed to the website on the query string; a failed request falls
            // through to the alert in the else branch.
            var tempTokenResults = await _tokenApiService.GetTempWebTokenAsync();

            if (tempTokenResults.Success)
            {
                // Encoding stops characters such as + or / in the token from breaking the query
                // string. For example, a+b/c becomes a%2Bb%2Fc after z=.
                var token = WebUtility.UrlEncode(tempTokenResults.AuthToken);
                var url = AppSettings.WebsiteAccountSettingsUrl + "?z=" + token;
                var options = new BrowserLaunchOptions();
                var success = await Xamarin.Essentials.Browser.OpenAsync(new Uri(url), options);

                // A false result means no browser page was opened, so the user sees the same alert
                // as for a failed token request.
                if (!success)
                {
                    var config = new AlertConfig
                    {
                        Title = "Manage Subscription",
                        Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                    };

                    UserDialogs.Instance.Alert(config);
                }
            }
            else
            {
                var config = new AlertConfig
                {
                    Title = "Manage Subscription",
                    Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                };

                UserDialogs.Instance.Alert(config);
            }
        }
    }
}
