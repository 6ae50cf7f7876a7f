/*
 * A popup that shows the last four digits of the customer's subscription card, if there is one,
 * and lets the user either open the website's payment-method page or skip. The constructor
 * resolves both API services and builds the XAML, then starts the card lookup on a background
 * thread. The lookup's UI changes are marshalled back to the main thread. Both button handlers
 * close the popup first and pass any exception to RaygunHelper.SendInBackground.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StripeUpgradePopup : BasePopupPage
    {
        #region Fields (2)

        private readonly TokenApiService _tokenApiService;
        private readonly BraintreeApiService _braintreeApiService;

        #endregion Fields

        #region Constructors (1)

        public StripeUpgradePopup()
        {
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
            _braintreeApiService = Startup.ServiceProvider.GetService<BraintreeApiService>();

            InitializeComponent();
            // The lookup is not awaited, so the popup appears at once and the card frame becomes
            // visible later. GetCurrentCard catches its own exceptions, so none escape this task.
            Task.Run(async () => await GetCurrentCard());
        }

        #endregion Constructors

        #region Methods (4)

        // Private Methods (4) 

        private async void AlertConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is closed before the browser opens. A failure in either step skips the
                // rest and is only reported.
                await ClosePopup();
                await GoToWebsite();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task GoToWebsite()
        {
            var tokenResult = await _tokenApiService.GetTempWebTokenAsync();
            if (tokenResult.Success)
            {
                // The token is URL-encoded so that characters such as "+", "/" or "=" survive in
                // the query string; for example, "a+b" becomes "a%2Bb".
                var tokenUrlEscaped = WebUtility.UrlEncode(tokenResult.AuthToken);
                var url = AppSettings.WebsiteAccountSettingsPaymentMethodUrl + "?z=" + tokenUrlEscaped;
                var options = new Xamarin.Essentials.BrowserLaunchOptions();
                // OpenAsync returns false when no browser could be launched, which leads to the
                // same alert as a failed token request.
                var canLaunch = await Xamarin.Essentials.Browser.OpenAsync(new Uri(url), options);
                if (!canLaunch)
                {
                    var alertConfig = new AlertConfig
                    {
                        Title = "An error has occured.",
                        Message = "Please use the DraneVel website."
                    };
                    UserDialogs.Instance.Alert(alertConfig);
                }
            }
            else
            {
                var alertConfig = new AlertConfig
                {
                    Title = "An error has occured.",
                    Message = "Please use the DraneVel website."
                };
                UserDialogs.Instance.Alert(alertConfig);
            }
        }

        private async Task GetCurrentCard()
        {
            try
            {
                var result = await _braintreeApiService.GetBraintreeCustomerAsync();

                if (result.Success && result.Value != null)
                {
                    // This takes the first card flagged as the subscription card; if none is
                    // flagged, card is null and nothing is shown.
                    var card = result.Value.Cards.Where(c => c.IsSubscription == true).FirstOrDefault();

                    if (card != null && !string.IsNullOrEmpty(card.LastFour))
                    {
                        // This code runs off the UI thread because of Task.Run, so the control
                        // updates must be posted to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CardInfoFrame.IsVisible = true;
                            LastFourCreditCardLabel.Text = card.LastFour;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The skip time is recorded in UTC before the popup closes.
                AppSettings.StripeMigrateAlertSkipped = DateTime.UtcNow;
                await ClosePopup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion Methods
    }
}
