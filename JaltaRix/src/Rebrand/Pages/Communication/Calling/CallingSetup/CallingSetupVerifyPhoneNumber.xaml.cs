/*
 * Runs the phone-number verification flow for calling setup: the user enters a mobile number, the
 * server texts a code, and a popup collects that code for confirmation. The page also shows an
 * already verified number, with an option to remove it. Setup reads UserData.PhoneInfo and shows
 * either the send-code step or the change-number step. Both number entries share one country code
 * and one as-you-type formatter, and changing the country rebuilds the formatter. Sending goes
 * through SendVerificationCodeAsync, which stores NumberToVerify and opens VerifyCodePopup, and
 * that popup's Disappearing handler confirms the code and writes the result back to UserData.
 */
using Acr.UserDialogs;
using PhoneNumbers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models.Calling;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Models.Calling;
using JaltaRix.Rebrand.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingSetupVerifyPhoneNumber : BaseSubPage
    {
        /// <summary>
        /// Current country selection, defaulting to the first entry of _countryCodes. Its Code is
        /// put in front of the typed digits when parsing and is shown as the entry prefix, and its
        /// RegionCode picks the formatter's region.
        /// </summary>
        private CountryCode SelectedCountryCode { get; set; }
        /// <summary>
        /// Countries the user can choose from, passed as-is to CountryCodeSelectorPopup. Code must
        /// keep its leading '+', because SendVerificationCodeAsync parses Code plus the typed text
        /// with no default region.
        /// </summary>
        private readonly List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode {Code = "+1", CountryDisplayText = "United States (+1)", RegionCode = "US"},
            new CountryCode {Code = "+44", CountryDisplayText = "United Kingdom (+44)", RegionCode = "GB"},
            new CountryCode {Code = "+61", CountryDisplayText = "Australia (+61)", RegionCode = "AU"}
        };
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// One formatter shared by both number entries, replaced whenever the country changes. Each
        /// TextChanged handler clears it before refeeding every digit, so state left by the other
        /// entry does not carry over.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;
        /// <summary>
        /// Normalized "+&lt;country&gt;&lt;national&gt;" number, set only after the server accepts
        /// a send request, and copied into UserData.PhoneInfo once the code is confirmed.
        /// </summary>
        private string NumberToVerify { get; set; }
        /// <summary>
        /// Resolved from the service container in both constructors and used for sending,
        /// confirming and removing the number.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;

        #region Constructor

        /// <summary>
        /// Builds the page without a success callback, so OnSuccessfulVerify stays null and the
        /// ?.Invoke after confirmation does nothing.
        /// </summary>
        public CallingSetupVerifyPhoneNumber() : base(true, false)
        {
            InitializeComponent();

            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            AttachNavigation(PageHeader, PageFooter);

            Setup();
        }

        /// <summary>
        /// Callback raised after a confirmed code, once the page has been popped. Its sender is the
        /// VerifyCodePopup, not this page.
        /// </summary>
        private EventHandler OnSuccessfulVerify { get; set; }

        /// <summary>
        /// Same setup as the parameterless constructor, but stores the callback before Setup runs.
        /// </summary>
        public CallingSetupVerifyPhoneNumber(EventHandler onSuccessfulVerify) : base(true, false)
        {
            InitializeComponent();

            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            OnSuccessfulVerify = onSuccessfulVerify;

            AttachNavigation(PageHeader, PageFooter);

            Setup();
        }

        #endregion

        /// <summary>
        /// Chooses the starting step from UserData.PhoneInfo. If IsUserMobilePhoneVerified is true,
        /// the stored number (or "N/A" when empty) goes to lblUserNumber and the change-number step
        /// shows. If it is false or has no value, the send-code step shows. If PhoneInfo is null,
        /// an empty one is created first and the send-code step shows. Exceptions are reported in
        /// the background, so the page may open with neither step set.
        /// </summary>
        private void Setup()
        {
            try
            {
                _phoneNumberUtil = PhoneNumberUtil.GetInstance();
                SelectedCountryCode = _countryCodes[0];
                // Region comes from the default country, so formatting starts in that country's
                // style until another is picked.
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);

                SetupTextEntries();

                if (UserData.PhoneInfo != null)
                {
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue)
                    {
                        if (UserData.PhoneInfo.IsUserMobilePhoneVerified.Value)
                        {
                            // The stored number goes through a North American formatter whatever
                            // its country code.
                            var numberFormatted = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone)
                                ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone)
                                : "N/A";
                            Device.BeginInvokeOnMainThread(() => { lblUserNumber.Text = numberFormatted; });
                            SetChangeNumberStep();
                            // Returns early so SetSendCodeStep below does not override the
                            // change-number step.
                            return;
                        }
                    }
                }
                else
                {
                    // Gives the confirm handler a non-null PhoneInfo, so it can assign
                    // UserMobilePhone and IsUserMobilePhoneVerified directly.
                    UserData.PhoneInfo = new UserMobilePhoneInfo();
                }

                SetSendCodeStep();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region MFA Helpers

        /// <summary>
        /// Puts the current country prefix on both entries through the main thread, so it also
        /// works when called off the UI thread.
        /// </summary>
        private void SetupTextEntries()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                txtMobileNumber.AssignPrefix(SelectedCountryCode.Code);
                txtUpdateMobileNumber.AssignPrefix(SelectedCountryCode.Code);
            });
        }

        private void SetSendCodeStep()
        {
            SendCodeStep.IsVisible = true;
            ChangeNumberStep.IsVisible = false;
        }

        /// <summary>
        /// Code entry happens in a popup rather than a page step. The code itself is read in
        /// MfaPopup_Disappearing once the popup closes.
        /// </summary>
        private async Task SetVerifyCodeStep()
        {
            var registrationPopup = new VerifyCodePopup(NumberToVerify);
            registrationPopup.Disappearing += MfaPopup_Disappearing;
            await ShowPopupPageAsync(registrationPopup);
        }

        #region Change Number & Verify Number Step Helpers

        private void SetChangeNumberStep()
        {
            SendCodeStep.IsVisible = false;
            ChangeNumberStep.IsVisible = true;
        }

        /// <summary>
        /// Opens the country picker popup with the current selection preselected. The choice is
        /// applied when the popup disappears.
        /// </summary>
        private async void txtMobileNumber_PrefixTapped()
        {
            try
            {
                var popup = new CountryCodeSelectorPopup(_countryCodes);
                popup.SelectedCountryCode = SelectedCountryCode;
                popup.Disappearing += CountryCodePopup_Disappearing;
                await ShowPopupPageAsync(popup);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void CountryCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as CountryCodeSelectorPopup;

                // A cancelled picker leaves the country, prefix and formatter unchanged.
                if (popup.IsCancelled)
                {
                    return;
                }

                SetSelectedCountryCode(popup.SelectedCountryCode);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Sends for the first-time entry. The default newNumber=false routes any validation
        /// message to InvalidNumberLabel.
        /// </summary>
        private async void SendCodeButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(txtMobileNumber.Text.Trim());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Sends for the replacement-number entry. newNumber=true routes validation messages to
        /// InvalidNewNumberLabel.
        /// </summary>
        private async void NewSendCodeButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(txtUpdateMobileNumber.Text.Trim(), true);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Handles the code popup closing. Nothing happens if it was cancelled; otherwise the
        /// server checks the code. On success it marks NumberToVerify as the user's verified
        /// number, shows a toast, pops the page and raises OnSuccessfulVerify. On failure it shows
        /// a toast and switches to the send-code step, even if the change-number step was showing.
        /// </summary>
        private async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as VerifyCodePopup;

                if (popup.IsCancelled)
                {
                    return;
                }

                var mfaCode = popup.MfaSmsCode;

                var confirmVerificationCodeResult = await _myAccountApiService.ConfirmVerificationCodeAsync(mfaCode);
                // Both the call and the payload must report success. A call that succeeds but has
                // a rejected code takes the failure branch.
                if (confirmVerificationCodeResult.Success && confirmVerificationCodeResult.Value.Success)
                {
                    UserData.PhoneInfo.UserMobilePhone = NumberToVerify;
                    UserData.PhoneInfo.IsUserMobilePhoneVerified = true;
                    var toastConfig = new ToastConfig("Phone number updated and verified.")
                    {
                        Position = ToastPosition.Top,
                        Duration = TimeSpan.FromSeconds(3),
                        BackgroundColor = Color.FromHex("#d1ede3"),
                        MessageTextColor = Color.FromHex("#1e1e1e"),
                        Icon = "check.png"
                    };

                    await ToastBar.ShowAsync("Phone number updated and verified.", 3000, false, true, "");
                    await PopPageAsync();
                    OnSuccessfulVerify?.Invoke(sender, e);
                }
                else
                {
                    var toastConfig = new ToastConfig("Unable to verify code. Please try again.")
                    {
                        Position = ToastPosition.Top,
                        Duration = TimeSpan.FromSeconds(3),
                        BackgroundColor = Color.FromHex("#d1ede3"),
                        MessageTextColor = Color.FromHex("#1e1e1e"),
                    };
                    UserDialogs.Instance.Toast(toastConfig);
                    SetSendCodeStep();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return;
            }
        }

        /// <summary>
        /// Removes the user's number after a Yes/Cancel confirmation. A failed server call shows an
        /// error and changes nothing locally. On success it stores any new tokens, clears the local
        /// phone info and MFA state, and turns off calls from matched users on the server if they
        /// were allowed. It then shows a toast and pops the page.
        /// </summary>
        private async void DeleteCurrentPhoneNumberButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var shouldRemoveNumber =
                    await UserDialogs.Instance.ConfirmAsync("Are you sure you wish to remove this number?",
                        "Remove Number",
                        "Yes", "Cancel");

                if (!shouldRemoveNumber)
                {
                    return;
                }

                // Tells the server whether biometrics is on; the result is then checked for a new
                // biometric token.
                var removeMobilePhoneInfoRequest = new RemoveMobilePhoneInfoRequest
                {
                    UseBiometrics = AppSettings.BiometricsEnabled
                };

                var result = await _myAccountApiService.RemoveMobilePhoneInfoAsync(removeMobilePhoneInfoRequest);

                if (!result.Success)
                {
                    ShowErrorAlert("An error has occurred.", "Please try again later.");
                    return;
                }

                // Each token is replaced only when the result carries a non-empty value, so an
                // empty value keeps the stored token.
                if (!string.IsNullOrEmpty(result.NewToken))
                {
                    AppSettings.AuthToken = result.NewToken;
                }

                if (!string.IsNullOrEmpty(result.NewRefreshToken.Token))
                {
                    AppSettings.RefreshToken = result.NewRefreshToken.Token;
                }

                // The biometric token is updated only while biometrics is enabled, matching the
                // UseBiometrics flag in the request.
                if (AppSettings.BiometricsEnabled)
                {
                    if (!string.IsNullOrEmpty(result.NewBiometricToken.Token))
                    {
                        AppSettings.BiometricToken = result.NewBiometricToken.Token;
                    }
                }

                // Read before PhoneInfo is set to null, because the setting is lost after that.
                var allowCallsFromMatchedUser = UserData.PhoneInfo.AllowCallsFromMatchedUser;

                UserData.PhoneInfo = null;
                AppSettings.MfaCookie = string.Empty;
                UserData.MfaEnabled = false;

                // A null setting counts as false, so no update call is made.
                if (allowCallsFromMatchedUser.GetValueOrDefault())
                {
                    await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(false);
                }

                var toastConfig = new ToastConfig("Phone Number Removed")
                {
                    Position = ToastPosition.Bottom,
                    Duration = TimeSpan.FromSeconds(3),
                    BackgroundColor = Color.FromHex("#d63927"),
                    MessageTextColor = Color.White,
                    Icon = "v_cross_light.png"
                };
                UserDialogs.Instance.Toast(toastConfig);
                await PopPageAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Checks and normalizes the typed number, asks the server to send a code, and on success
        /// opens the code popup. Example: country "+1" and entry "(202) 555-0123" parses "+1(202)
        /// 555-0123", which has CountryCode 1 and NationalNumber 2025550123, so "+12025550123" is
        /// sent. An invalid number or a parse failure shows the validation label for the entry
        /// named by newNumber, and nothing is sent.
        /// </summary>
        private async Task SendVerificationCodeAsync(string phoneNumber, bool newNumber = false)
        {
            try
            {
               
                // The prefix makes the string international, so no default region is passed.
                var parsedNumber = _phoneNumberUtil.Parse(SelectedCountryCode.Code + phoneNumber, null);

                if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    // Falls back to the text alone, which covers numbers typed with their own '+'
                    // country code. Without a '+', parsing with no region throws
                    // NumberParseException, which is handled below with the same message.
                    parsedNumber = _phoneNumberUtil.Parse(phoneNumber, null);

                    if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                    {
                        if (newNumber)
                        {
                            InvalidNewNumberLabel.IsVisible = true;
                            InvalidNewNumberLabel.Text = "Please enter a valid phone number.";
                        }
                        else
                        {
                            InvalidNumberLabel.IsVisible = true;
                            InvalidNumberLabel.Text = "Please enter a valid phone number.";
                        }

                        return;
                    }
                }

                // Both labels are hidden once a number is valid, since either entry may have shown
                // one earlier.
                InvalidNumberLabel.IsVisible = false;
                InvalidNewNumberLabel.IsVisible = false;
                // Rebuilt from the parsed parts, so spacing and punctuation from the formatter
                // never reach the server.
                var sendVerificationCodeRequest = new SendVerificationCodeRequest
                {
                    PhoneNumber = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}"
                };
      

                var result = await _myAccountApiService.SendVerificationCodeAsync(sendVerificationCodeRequest);

                // Known error codes get an alert and any other code shows nothing. Either way
                // NumberToVerify stays unchanged and the popup is not opened.
                if (!result.Success)
                {
                    switch (result.ErrorCode)
                    {
                        case SendVerificationCodeError.InvalidNumber:
#pragma warning disable Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks - UserDialogs documentation says to not worry about this
                            await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
#pragma warning restore Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks
                            break;
                        case SendVerificationCodeError.RateLimited:
#pragma warning disable Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks - UserDialogs documentation says to not worry about this
                            await UserDialogs.Instance.AlertAsync("Too many attempts. Try again later or contact support for further assistance.");
#pragma warning restore Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks
                            break;
                        case SendVerificationCodeError.Unknown:
#pragma warning disable Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks - UserDialogs documentation says to not worry about this
                            await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
#pragma warning restore Xamarin0222 // DisplayAlert and DisplayActionSheet should not return tasks
                            break;
                        default:
                            break;
                    }

                    return;
                }

                // Set only after the server accepts the send, so the confirm handler saves the
                // number the code was sent to.
                NumberToVerify = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}";

                await SetVerifyCodeStep();
            }
            catch (NumberParseException)
            {
                if (newNumber)
                {
                    InvalidNewNumberLabel.IsVisible = true;
                    InvalidNewNumberLabel.Text = "Please enter a valid phone number.";
                }
                else
                {
                    InvalidNumberLabel.IsVisible = true;
                    InvalidNumberLabel.Text = "Please enter a valid phone number.";
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        #endregion

        #endregion

        #region Event Handlers

        #region MFA

        /// <summary>
        /// Applies a choice from the country Picker. An index of -1 means nothing is selected, so
        /// nothing changes.
        /// </summary>
        private void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var countryCodePicker = (Picker)sender;
                var index = countryCodePicker.SelectedIndex;

                if (index == -1)
                {
                    return;
                }

                SetSelectedCountryCode((CountryCode)countryCodePicker.ItemsSource[index]);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Updates the prefix only on the entry of whichever step is visible. Then it rebuilds the
        /// formatter for the new region, so the next keystroke formats in that country's style.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                SelectedCountryCode = selectedCountryCode;

                if (SendCodeStep.IsVisible)
                {
                    txtMobileNumber.AssignPrefix(selectedCountryCode.Code);
                }
                else if (ChangeNumberStep.IsVisible)
                {
                    txtUpdateMobileNumber.AssignPrefix(selectedCountryCode.Code);
                }


                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Enables Send once there is any text, then reformats the whole value from its digits
        /// alone. Setting Text raises this handler again with the formatted value. Reformatting
        /// that gives the same string, and the equality check stops further work.
        /// </summary>
        private void PhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                btnSendCode.IsEnabled = !string.IsNullOrEmpty(e.NewTextValue);

                if (string.Equals(e.OldTextValue, e.NewTextValue))
                {
                    return;
                }

                var formattedNumber = string.Empty;

                // Cleared so the formatter rebuilds from the full current text, not from leftover
                // state, which lets deletions and pastes format correctly.
                _phoneNumberFormatter.Clear();

                // Only digits are fed, so '+', spaces and brackets are dropped and rebuilt by the
                // formatter. Empty text leaves formattedNumber empty.
                foreach (var character in e.NewTextValue.Where(char.IsDigit))
                {
                    formattedNumber = _phoneNumberFormatter.InputDigit(character);
                }

                txtMobileNumber.Text = formattedNumber;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Same reformatting as PhoneNumberEntry_TextChanged, but for the replacement-number entry
        /// and its Send button, using the same shared formatter.
        /// </summary>
        private void NewPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                btnNewSendCode.IsEnabled = !string.IsNullOrEmpty(e.NewTextValue);

                if (string.Equals(e.OldTextValue, e.NewTextValue))
                {
                    return;
                }

                var formattedNumber = string.Empty;

                _phoneNumberFormatter.Clear();

                foreach (var character in e.NewTextValue.Where(char.IsDigit))
                {
                    formattedNumber = _phoneNumberFormatter.InputDigit(character);
                }

                txtUpdateMobileNumber.Text = formattedNumber;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Base Headers

        /// <summary>
        /// Back pops this page without changing any phone state.
        /// </summary>
        private async void NavigationHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private void NavigationHeader_RightButtonEvent(object sender, System.EventArgs e)
        {
        }


        #endregion

        #region Change MFA Number

        private void btnEdit_SVGIconClickedEvent(object sender, EventArgs e)
        {
        }
        #endregion
        #region Calling About
        private void btnContinue_Clicked(object sender, EventArgs e)
        {
        }

        #endregion



        #endregion
    }
}
