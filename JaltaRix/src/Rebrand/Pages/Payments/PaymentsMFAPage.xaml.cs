/*
 * Shows the MFA state of the signed-in account and lets the user start SMS verification. On first
 * appearance, SetMfaPage reloads the account info and phone data. If no verified mobile number
 * exists, it pushes an enable-MFA sub-page and passes this page to it. Otherwise it shows the
 * formatted number. The send-code button requests an SMS code and opens a code popup; a valid code
 * resets navigation to the verification status page. UpdateMfaStatus lets other code report
 * success or a lockout back to this page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PhoneNumbers;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Services.Api;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.DTOs.UserAccount.Results;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsMFAPage : BasePage
    {
        /// <summary>
        /// Each entry pairs a dialing prefix with its picker label and a two-letter region code.
        /// </summary>
        private readonly List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode
            {
                Code = "+1",
                CountryDisplayText = "+1 (United States)",
                RegionCode = "US"
            },
            new CountryCode
            {
                Code = "+44",
                CountryDisplayText = "+44 (United Kingdom)",
                RegionCode = "GB"
            },
            new CountryCode
            {
                Code = "+61",
                CountryDisplayText = "+61 (Australia)",
                RegionCode = "AU"
            }
        };

        private CountryCode SelectedCountryCode { get; set; }

        private PhoneNumberUtil _phoneNumberUtil;
        private AsYouTypeFormatter _phoneNumberFormatter;

        private readonly MyAccountApiService _myAccountApiService;
        private readonly UserDataManager _userDataManager;

        public PaymentsMFAPage() : base(true, true, true)
        {
            // Both services come from the app-wide provider before InitializeComponent, so they
            // are ready before any XAML event handler can fire.
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            try
            {
                // SetMfaPage is async void, so it runs only up to its first await here.
                // base.OnAppearing then runs without waiting for the account and phone data to
                // load.
                if (!FirstOnAppearingComplete)
                {
                    SetMfaPage();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Returns the API call's Success flag, or false if the call throws; the exception is
        /// reported rather than passed on.
        /// </summary>
        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var request = await _myAccountApiService.GetAccountInfoAsync();

                return request.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }
        async void SetMfaPage()
        {
            try
            {
                // The result is ignored; the page is laid out from UserData.PhoneInfo, not from
                // this flag.
                await GetAccountInfo_Async();

                // Clearing the cached phone info means a stale value can't survive. If
                // UserPhoneInfoEmptyCheck leaves it null, the enable-MFA branch below is taken.
                UserData.PhoneInfo = null;

                await _userDataManager.UserPhoneInfoEmptyCheck();

                if (UserData.PhoneInfo == null)
                {
                    MainLayoutWithPhoneNumber.IsVisible = false;
                    // The sub-page gets this page so it can call back into it, for example through
                    // UpdateMfaStatus.
                    var mfapopup = new EnableMFAPage(this);
                    mfapopup.Disappearing += Mfapopup_Disappearing;
                    await PushSubPageAsync(mfapopup);
                    return;
                }

                // user mfa hasn't been set. 
                if (UserData.PhoneInfo.IsUserMobilePhoneVerified == null ||
                    !(bool)UserData.PhoneInfo.IsUserMobilePhoneVerified)
                {
                    MainLayoutWithPhoneNumber.IsVisible = false;
                    var mfapopup = new EnableMFAPage(this);
                    mfapopup.Disappearing += Mfapopup_Disappearing;
                    await PushSubPageAsync(mfapopup);
                    return;
                }

                // The returns above guarantee PhoneInfo is non-null and verified here, so every
                // nested test passes.
                if (UserData.PhoneInfo != null)
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified != null)
                        if ((bool)UserData.PhoneInfo.IsUserMobilePhoneVerified)
                        {
                            var numberFormatted = "";

                            // An empty or null stored number is shown as "N/A" instead of being
                            // sent to the formatter.
                            if (!String.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone))
                            {
                                numberFormatted =
                                    PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone);
                            }
                            else
                            {
                                numberFormatted = "N/A";
                            }



                            // SetMfaPage may resume after its awaits away from the UI thread, so
                            // the label and layout changes are sent to the main thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                VerifyPhoneNumberBoldLabel.Text = numberFormatted;
                                MainLayoutWithPhoneNumber.IsVisible = true;
                                MfaSuspendedLayout.IsVisible = false;
                            });
                        }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void Mfapopup_Disappearing(object sender, EventArgs e)
        {
            // Calls the base handler directly, not this class's override, so closing the
            // enable-MFA page does not run SetMfaPage again.
            base.OnAppearing();
        }

        /// <summary>
        /// The two flags are checked independently, so one call can both finish enabling and show
        /// the suspended layout. With both false, nothing happens.
        /// </summary>
        public async void UpdateMfaStatus(bool enabled = false, bool maximumAttemptsReached = false)
        {
            try
            {
                if (enabled)
                {
                    // The toast stays up for 3000 ms, and the sub-page pop waits for it. Only then
                    // is the root replaced with the status page.
                    await ToastBar.ShowAsync("Success! MFA is now enabled.", 3000);
                    await _mainNavigationService.PopSubPagesAsync();
                    SetRootNavigationPage(new VerificationStatusPage());

                }

                if (maximumAttemptsReached)
                {
                    // Hiding the phone layout and showing the suspended layout swaps the page into
                    // its lockout state.
                    MainLayoutWithPhoneNumber.IsVisible = false;
                    MfaSuspendedLayout.IsVisible = true;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }


        private async void SendCodeBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task SendVerificationCodeAsync()
        {

            try
            {
                // Uses the number already stored in PhoneInfo. If PhoneInfo is null, the resulting
                // exception is caught below and reported.
                var req = new EnableMfaSmsRequest()
                {
                    PhoneNumber = UserData.PhoneInfo.UserMobilePhone
                };

                var result = await _myAccountApiService.EnableMfaSmsAsync(req);

                if (result.Success)
                {
                    // The popup gets the number the request was sent to. Its Disappearing handler
                    // decides what happens after the user closes it.
                    var popup = new VerifyCodePopup(req.PhoneNumber, true);
                    popup.Disappearing += MfaPopup_Disappearing;
                    await ShowPopupPageAsync(popup);
                }
                else if (result.ErrorCode == EnableMfaSmsError.Error)
                {
                    ShowErrorAlert("An error has occurred",
                        "Please try again or contact support if the issue persists");
                }
                else if (result.ErrorCode == EnableMfaSmsError.InvalidPhoneNumber)
                {
                    // An invalid number gets the same generic message as a general error. Only
                    // TooManyAttempts has its own text, and any other error code shows nothing.
                    ShowErrorAlert("An error has occurred",
                        "Please try again or contact support if the issue persists");
                }
                else if (result.ErrorCode == EnableMfaSmsError.TooManyAttempts)
                {
                    ShowErrorAlert("Too many attempts.",
                        "Try again later or contact support for further assistance.");
                }

                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // The handler is only attached to VerifyCodePopup instances, so the cast gives
                // that popup.
                var popup = sender as VerifyCodePopup;

                // If the user cancelled, the page stays as it is.
                if (popup.IsCancelled)
                {
                    return;
                }

                if (popup.CodeIsValid)
                {
                    // After a valid code, the navigation root becomes the status page. An invalid
                    // code that wasn't cancelled leaves the page unchanged.
                    await SetRootNavigationPage_Async(new VerificationStatusPage());
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AccountSettings_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // Pushed as a full page, whereas the phone editor below is pushed as a sub-page.
                await PushPageAsync(new AccountSettingsPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private async void UpdatePhoneNumber_TappedAsync(object sender, EventArgs e)
        {
            try
            {

                await PushSubPageAsync(new EditPhoneNumber()); 
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                // The header's info icon opens this popup.
                await ShowPopupPageAsync(new PaymentsInfoPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
