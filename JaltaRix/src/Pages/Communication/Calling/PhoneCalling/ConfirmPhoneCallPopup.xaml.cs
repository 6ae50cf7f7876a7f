/*
 * Shows a popup that decides whether the user can start a phone call and, if so, starts one.
 * OnAppearing loads the user's phone info into _phoneInfo and shows one of three panels: enable
 * calling, verify number, or confirm call. Only when calling is allowed and the number is verified
 * does it load the minute balance and the co-parent's name. The confirm handler checks terms
 * acceptance, creates a calling session for _threadId, and then switches to a waiting panel
 * showing the number the call will come from. Errors are reported through RaygunHelper, and on
 * fetch failures every popup is closed.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Managers;
using ALRITRA.Core.Helpers;
using JaltaRix.Pages.Account;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Pages.Communication.Calling;
using JaltaRix.Classes.Navigation;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPhoneCallPopup : BasePopupPage
    {
        /// <summary>
        /// Copied unchanged into NewSessionParam.ThreadID when a session is created; null is passed
        /// through as-is.
        /// </summary>
        private readonly int? _threadId;

        /// <summary>
        /// Used after every popup has been closed, so the purchase modal can be pushed on the page
        /// underneath.
        /// </summary>
        private INavigation _parentNavigation;

        /// <summary>
        /// Assigned only by FetchPhoneNumberInformation, so it stays null until OnAppearing has
        /// awaited that fetch.
        /// </summary>
        private UserMobilePhoneInfo _phoneInfo;

        private readonly CallingApiService _callingApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly UserDataManager _userDataManager;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;

        public ConfirmPhoneCallPopup(INavigation parentNavigation, int? threadId)
        {
            _parentNavigation = parentNavigation;
            _threadId = threadId;

            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                var fetchPhoneInfoResult = await FetchPhoneNumberInformation();

                // Hidden before the success check, so the indicator also disappears when the
                // popups are about to be closed.
                LoadingIndicator.IsVisible = false;

                if (!fetchPhoneInfoResult)
                {
                    await PopupNavigation.Instance.PopAllAsync();
                    return;
                }

                // Missing flags count as false, so incomplete phone info leads to the enable or
                // verify panel rather than the confirm panel.
                var isCallingEnabled = _phoneInfo.AllowCallsFromMatchedUser ?? false;
                var isPhoneNumberVerified = _phoneInfo.IsUserMobilePhoneVerified ?? false;

                //Is calling turned off / Is recorded calling option set to "no"
                if (!isCallingEnabled)
                {
                    EnableCallingLayout.IsVisible = true;
                    VerifyNumberLayout.IsVisible = false;
                }

                //Is phone number not verified
                if (!isPhoneNumberVerified)
                {
                    // This check runs second, so it wins when both checks fail: calling off and
                    // number unverified shows only VerifyNumberLayout.
                    EnableCallingLayout.IsVisible = false;
                    VerifyNumberLayout.IsVisible = true;
                }

                // Leaves the confirm panel hidden and skips the balance and name requests.
                if (!isCallingEnabled || !isPhoneNumberVerified)
                    return;

                VerifyNumberLayout.IsVisible = false;
                EnableCallingLayout.IsVisible = false;

                ConfirmCallLayout.IsVisible = true;

                // Runs in sequence; if the balance request fails it closes the popups, but
                // GetCoparentName still runs afterwards.
                await FetchAvailableMinutes();
                await GetCoparentName();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void ConfirmButton_OnClickAsync(object sender, EventArgs e)
        {
            try
            {
                var hasAcceptedTosResult = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);

                // Without accepted terms, no session is created; the agreement popover opens and
                // the user must press confirm again.
                if (!hasAcceptedTosResult.Value.Value)
                {
                    await ShowPopupPageAsync(new CallingAgreementPopover());
                    return;
                }

                var newSessionParam = new NewSessionParam
                {
                    ThreadID = _threadId
                };

                var result = await _callingApiService.CreateCallingSessionAsync(newSessionParam);

                if (!result.Success)
                {
                    // For error code 0 or 80208 the server's own message is shown; any other code
                    // gets generic text.
                    if (result.ErrorCode == 0 || result.ErrorCode == 80208)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Could not place call", result.ErrorMessage, "OK");
                        return;
                    }

                    await AlertHelper.DisplayAlertAsync(this, "Error", "An error has occurred.", "OK");

                    return;
                }

                // A result marked successful is still treated as a failure when it carries an
                // error message.
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    await AlertHelper.DisplayAlertAsync(this, "Error", result.ErrorMessage, "OK");
                    return;
                }

                // The returned value is the number the user's phone will be called from, formatted
                // before it is displayed.
                var twilioNumber = (string)result.Value;

                var numberFormatted = PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(twilioNumber);

                // Switches from the confirm panel to the waiting room on the main thread, because
                // this code runs after awaited calls.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ConfirmCallLayout.IsVisible = false;
                    WaitingRoomLayout.IsVisible = true;
                    CallFromLabel.Text = "You will receive a call from the following number: " + numberFormatted;
                });
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                // Besides reporting the exception, the user sees a generic alert, so a failed
                // confirm is never silent.
                await AlertHelper.DisplayAlertAsync(this, "Error", "An error has occurred.", "OK");
            }
        }

        private async Task FetchAvailableMinutes()
        {
            try
            {
                var result = await _myAccountApiService.GetCompleteCallingBalanceAsync();

                if (result.Success)
                {
                    BalanceLabel.Text = $"Remaining available time: {result.Value} minutes";

                    // Ten or fewer minutes shows the add-minutes button and a red label; zero or
                    // below also disables confirm. Example: 5 keeps confirm enabled, while 0
                    // disables it.
                    if (result.Value <= 10)
                    {
                        AddMinutesButton.IsVisible = true;
                        BalanceLabel.TextColor = Color.FromHex("#d63927");
                    }

                    if (result.Value <= 0)
                    {
                        AddMinutesButton.IsVisible = true;
                        BalanceLabel.TextColor = Color.FromHex("#d63927");
                        ConfirmButton.IsEnabled = false;
                    }
                }
                else
                {
                    // A failed balance request closes every popup instead of showing a balance
                    // that can't be checked.
                    await PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void AddMinutesButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popups are closed first, then the purchase modal is pushed through the
                // parent navigation stored at construction.
                await PopupNavigation.Instance.PopAllAsync();
                await NavigationHelper.PushModalAsync(_parentNavigation, new PurchaseMinutesModal());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public async Task<bool> FetchPhoneNumberInformation()
        {
            try
            {
                // The returned bool only signals success; the data itself is read from the shared
                // UserData.PhoneInfo, whatever the result.
                var result = await _userDataManager.GetUserPhoneInfo();

                _phoneInfo = UserData.PhoneInfo;

                return result;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);

                // Returning false makes OnAppearing close the popups.
                return false;
            }
        }

        private async Task GetCoparentName()
        {
            try
            {
                var result = await _myAccountApiService.GetCoparentNameAsync();

                if (result.Success)
                {
                    StartCallWithLabel.Text = $"Start a call with {result.Value}";
                }
                else
                {
                    // The same generic text is used when the request fails and when it throws.
                    StartCallWithLabel.Text = "Start a call with your Co-Parent";
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                StartCallWithLabel.Text = "Start a call with your Co-Parent";
            }
        }
    }
}
