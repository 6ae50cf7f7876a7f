/*
 * Lets a user email a PDF call record to an address they type, with transcripts optionally
 * included. The constructor resolves the report API and user data services from
 * Startup.ServiceProvider. Each time the page appears it refreshes the user's subscription; only
 * when that refresh returns true and the tier is 2 or more does the transcript switch show and
 * SendTranscript follow it, otherwise SendTranscript is false. The send button checks the email,
 * sends it trimmed with the flag, then shows an alert or an error message. Exceptions go to
 * RaygunHelper and are not rethrown.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallRecordPage : ContentPage
    {
        /// <summary>
        /// Set true alongside each error message and false after a successful send.
        /// </summary>
        public bool IsErrorVisible { get; set; }

        /// <summary>
        /// Filled by FetchAccountTierSubscriptionInformation and read only by the tier check in
        /// OnAppearing.
        /// </summary>
        private ALRITRA.Core.Models.Subscription.Subscription _subscription;
        private readonly ReportApiService _reportApiService;
        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// The flag passed to the report API; recomputed on every appearance and updated whenever
        /// the switch is toggled.
        /// </summary>
        private bool SendTranscript { get; set; }

        // Mirrors the transcript switch, which starts toggled on.
        private bool _isTranscriptSwitchOn = true;

        public CallRecordPage()
        {
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            InitializeComponent();

            // iOS safe area.
            On<iOS>().SetUseSafeArea(true);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var isSubscriptionTierFetchSuccessful = await FetchAccountTierSubscriptionInformation();

            if (isSubscriptionTierFetchSuccessful)
            {
                // Tier 2 and above counts as Premium. Only these users see the switch, and it
                // starts toggled on, so SendTranscript follows the switch's current state.
                if (_subscription.Tier >= 2)
                {
                    // Using the remembered switch state rather than true keeps a user's earlier
                    // "off" choice when the page reappears.
                    SendTranscript = _isTranscriptSwitchOn;
                    IncludeTranscriptsLayout.IsVisible = true;
                }
                else
                {
                    // Below tier 2 the switch stays hidden and transcripts are never requested.
                    SendTranscript = false;
                }
            }
            else
            {
                SendTranscript = false;
            }
        }

        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // Validation and the success alert use the untrimmed text, while the API receives
                // the trimmed address.
                if (CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text))
                {
                    var isSuccess = await SendCallReportAsync(EmailEntryField.Text.Trim(), SendTranscript);

                    if (isSuccess)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "PDF Record", "Record has been sent to " + EmailEntryField.Text, "OK");

                        IsErrorVisible = false;
                        ErrorMessageField.Text = "";
                        // Clearing the entry after a success means a second tap fails validation
                        // instead of resending.
                        EmailEntryField.Text = "";
                    }
                    else
                    {
                        IsErrorVisible = true;
                        ErrorMessageField.Text = "Error sending report, please try again.";
                    }
                }
                else
                {
                    IsErrorVisible = true;
                    ErrorMessageField.Text = "Please enter a valid email address.";
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task<bool> SendCallReportAsync(string toEmail, bool _sendTranscript)
        {
            try
            {
                // Only response.Success is used; any other response content is ignored.
                var response = await _reportApiService.SendCallReportAsync(toEmail, _sendTranscript);

                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // Any exception becomes false, so the caller shows the generic retry message.
                return false;
            }
        }

        public async Task<bool> FetchAccountTierSubscriptionInformation()
        {
            try
            {
                // Fetch active subscription information.
                await _userDataManager.GetUserSubscriptionInfo();

                // Store latest subscription information.
                _subscription = Data.UserData.ActiveSubscription;

                // Check for empty response.
                var isActiveSubscriptionEmpty =
                    await _userDataManager.ActiveSubscriptionEmptyCheck();

                // Returns the empty-check result as is; OnAppearing takes true as a successful
                // fetch and then reads _subscription.Tier.
                return isActiveSubscriptionEmpty;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private void IncludeTranscriptSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                SendTranscript = e.Value;
                // Stored so the next OnAppearing restores this choice instead of the initial on
                // state.
                _isTranscriptSwitchOn = e.Value;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
