/*
 * Drives a page where the user adds, verifies or removes their mobile phone number. Setup reads
 * UserData.PhoneInfo to choose between the verified, unverified and no-number layouts and the
 * titles, and it resets the country to the first entry of _countryCodes. Typed text is reformatted
 * digit by digit by a libphonenumber AsYouTypeFormatter for the selected region. Sending a code
 * parses and validates the number, asks MyAccountApiService to send a code, then opens
 * VerifyCodePopup; when that popup closes, the code is confirmed, UserData and the owning
 * GeneralInfoPage are updated, and Setup runs again. Removal replaces stored tokens, clears the
 * phone info and MFA state, and also runs Setup again.
 */
using Acr.UserDialogs;
using FFImageLoading.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using PagesPopupPage = Rg.Plugins.Popup.Pages.PopupPage;
using Rg.Plugins.Popup.Enums;
using JaltaRix.Rebrand.Pages.Navigation;
using System.Collections;

using PhoneNumbers;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;

namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPhoneNumber : BaseSubPage
    {
        /// <summary>
        /// Filled in Setup from PhoneNumberUtil.GetInstance(); used to get formatters and to parse
        /// and validate numbers before sending.
        /// </summary>
        PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Stateful formatter tied to one region; SetSelectedCountryCode replaces it on each
        /// country change, and the text handlers clear it before each reformat.
        /// </summary>
        AsYouTypeFormatter _phoneNumberFormatter;
        /// <summary>
        /// Shared by the prefix display, the formatter region and the parse in
        /// SendVerificationCodeAsync; Setup resets it to the first list entry on every call.
        /// </summary>
        CountryCode SelectedCountryCode { get; set; }
        /// <summary>
        /// Code is the prefix label shown in the entry (trailing spaces and arrow included),
        /// CountryDisplayText is the label in the picker and action sheet, and RegionCode selects
        /// the formatter region. Entry 0 is the default, and the Android action sheet refers to
        /// indexes 0 to 2 directly.
        /// </summary>
        private readonly List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode { Code = "+1   ▾", CountryDisplayText = "United States (+1)", RegionCode = "US" },
            new CountryCode { Code = "+44   ▾", CountryDisplayText = "United Kingdom (+44)", RegionCode = "GB" },
            new CountryCode { Code = "+61   ▾", CountryDisplayText = "Australia (+61)", RegionCode = "AU" }
        };

        private readonly MyAccountApiService _myAccountApiService;

        /// <summary>
        /// Holds "+" plus country code plus national number; set only after the API accepts the
        /// send request, then shown in the verify popup and saved once the code is confirmed.
        /// </summary>
        private string NumberToVerify { get; set; }
        private EventHandler OnSuccessfulVerify { get; set; }

        /// <summary>
        /// Refreshed through UpdateViewModel after a successful verify or removal; only the
        /// constructor that takes a GeneralInfoPage assigns it.
        /// </summary>
        private GeneralInfoPage _generalInfoPage;

        #region Constructor

        /// <summary>
        /// Stores the parent page so its view model can be refreshed, wires header and footer
        /// navigation, then runs Setup to build the initial state.
        /// </summary>
        public EditPhoneNumber(GeneralInfoPage generalInfoPage) : base()
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _generalInfoPage = generalInfoPage;
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);

            Setup();
        }
        /// <summary>
        /// Unlike the other constructor, leaves _generalInfoPage unset and attaches no header or
        /// footer navigation.
        /// </summary>
        public EditPhoneNumber() : base()
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            InitializeComponent();
            Setup();
        }

        #endregion Constructor

        #region Header/Footer Events

        /// <summary>
        /// Pops this page; any failure is reported through RaygunHelper instead of being thrown
        /// from the async void handler.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion Header/Footer Events

        #region Events

        /// <summary>
        /// Opens the country picker popup preselected with the current country; the choice is
        /// applied in CountryCodePopup_Disappearing when the popup closes.
        /// </summary>
        private async void PhoneNumberView_PrefixTapped()
        {
            try
            {
                var countryCodePopup = new CountryCodeSelectorPopup(_countryCodes);

                countryCodePopup.SelectedCountryCode = SelectedCountryCode;
                countryCodePopup.Disappearing += CountryCodePopup_Disappearing;
                await ShowPopupPageAsync(countryCodePopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// A cancelled popup leaves the country unchanged; otherwise the popup's selection goes
        /// through SetSelectedCountryCode so the prefix and formatter stay in step.
        /// </summary>
        private void CountryCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var countryCodePopup = sender as CountryCodeSelectorPopup;
                if (countryCodePopup.IsCancelled) return;

                SetSelectedCountryCode(countryCodePopup.SelectedCountryCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Sends the trimmed entry text; the parsing, validation and API call happen in
        /// SendVerificationCodeAsync.
        /// </summary>
        private async void SendCodeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(PhoneNumberView.Text.Trim());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion events

        #region private methods
        /// <summary>
        /// The prefix is assigned in a queued main-thread callback, so it reads SelectedCountryCode
        /// when the callback runs, not when it is queued.
        /// </summary>
        private void SetupTextEntries()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PhoneNumberView.AssignPrefix(SelectedCountryCode.Code);

            });
        }
        /// <summary>
        /// Rebuilds the whole page state, and is also called again after a successful verify or
        /// removal. If a stored number exists but its verified flag is false, the unverified layout
        /// is shown and the method returns early. If the flag is true, the verified layout is
        /// shown. In every other case the current number view is hidden.
        /// </summary>
        private void Setup()
        {
            try
            {
                SetupTextEntries();

                _phoneNumberUtil = PhoneNumberUtil.GetInstance();

                CountryCodePicker.ItemsSource = _countryCodes;
                CountryCodePicker.ItemDisplayBinding = new Binding($"{nameof(CountryCode.CountryDisplayText)}");
                CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;

                // Resets the selection to the first country on every call, including calls made
                // after a verify or removal.
                SelectedCountryCode = _countryCodes[0];

                // Builds the formatter for the default region here because SetSelectedCountryCode
                // is not called during Setup.
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);

                // Returns early because SetUnverifiedState sets the page titles itself.
                if (UserData.PhoneInfo != null)
                {
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified != null)
                    {
                        if (!UserData.PhoneInfo.IsUserMobilePhoneVerified.Value)
                        {
                            if (!string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone))
                            {
                                SetUnverifiedState();
                                return;
                            }
                        }
                    }
                }

                // Reached when there is no stored info, the verified flag is null or true, or the
                // number is empty; the number falls back to "N/A" when empty.
                if (UserData.PhoneInfo != null)
                {
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified != null)
                    {
                        if (UserData.PhoneInfo.IsUserMobilePhoneVerified.Value)
                        {
                            var numberFormatted = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ?
                                UserData.PhoneInfo.UserMobilePhone.FormatNorthAmericanNumberToFriendly() : "N/A";

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                UnverifiedStatusLabel.IsVisible = false;
                                VerificationStatusIcon.IsVisible = true;
                                CurrentPhoneNumberView.IsVisible = true;
                                CurrentPhoneNumberLabel.Text = numberFormatted;
                            });
                        }
                        else
                            CurrentPhoneNumberView.IsVisible = false;
                    }
                    else
                        CurrentPhoneNumberView.IsVisible = false;
                }
                else
                    CurrentPhoneNumberView.IsVisible = false;

                // Titles depend only on whether a number is stored, not on whether it is verified.
                SetPageTitles();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Shows the "Add" titles when PhoneInfo is null or its number is empty, and the "Edit"
        /// titles otherwise.
        /// </summary>
        private void SetPageTitles()
        {
            try
            {
                if (UserData.PhoneInfo == null)
                {
                    PageHeader.Title = "Add mobile phone number";
                    PageTitleLabel.Text = "Add your mobile phone number";
                    return;
                }

                if (string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone))
                {
                    PageHeader.Title = "Add mobile phone number";
                    PageTitleLabel.Text = "Add your mobile phone number";
                    return;
                }

                PageHeader.Title = "Edit mobile phone number";
                PageTitleLabel.Text = "Edit your mobile phone number";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Shows the stored number with the unverified label instead of the verified icon; callers
        /// must first check that UserData.PhoneInfo is not null.
        /// </summary>
        private void SetUnverifiedState()
        {
            try
            {
                var numberFormatted = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ?
                    UserData.PhoneInfo.UserMobilePhone.FormatNorthAmericanNumberToFriendly() : "N/A";

                VerificationStatusIcon.IsVisible = false;
                UnverifiedStatusLabel.IsVisible = true;
                CurrentPhoneNumberView.IsVisible = true;
                CurrentPhoneNumberLabel.Text = numberFormatted;

                SetPageTitles();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the code-entry popup for NumberToVerify; the code itself is confirmed in
        /// MfaPopup_Disappearing when the popup closes.
        /// </summary>
        private async Task SetVerifyCodeStep()
        {
            var popup = new VerifyCodePopup(NumberToVerify);
            popup.Disappearing += MfaPopup_Disappearing;
            await ShowPopupPageAsync(popup);
        }


        private void SetChangeNumberStep()
        {

        }

        #endregion private methods

        /// <summary>
        /// On Android the choices come from an action sheet built from the first three list
        /// entries. On other platforms the hidden picker is focused, and its SelectedIndexChanged
        /// handler applies the choice.
        /// </summary>
        private void CountryCodeGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    var actionSheetConfig = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add(_countryCodes[0].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[0]))
                    .Add(_countryCodes[1].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[1]))
                    .Add(_countryCodes[2].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[2]));

                    UserDialogs.Instance.ActionSheet(actionSheetConfig);
                }
                else
                {
                    CountryCodePicker.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same path as SendCodeButton_Clicked, with the newNumber argument set to true.
        /// </summary>
        private async void NewSendCodeButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(PhoneNumberView.Text.Trim(), newNumber: true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Does nothing if the user cancelled the popup. Otherwise the typed code is confirmed with
        /// the API, and on success the verified number is written into UserData before the parent
        /// page refreshes.
        /// </summary>
        private async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as VerifyCodePopup;
                if (popup.IsCancelled) return;

                var mfaCode = popup.MfaSmsCode;
                var confirmResult = await _myAccountApiService.ConfirmVerificationCodeAsync(mfaCode);

                // Both the transport result and the inner result must report success; either
                // failure clears the entry and shows a toast.
                if (confirmResult.Success && confirmResult.Value.Success)
                {
                    // Creates the phone info object when the user had no number before, so the
                    // first verification can be saved.
                    if (UserData.PhoneInfo == null)
                        UserData.PhoneInfo = new ALRITRA.Core.Models.Calling.UserMobilePhoneInfo();
                    UserData.PhoneInfo.UserMobilePhone = NumberToVerify;
                    UserData.PhoneInfo.IsUserMobilePhoneVerified = true;

                    _generalInfoPage.UpdateViewModel();

                    await ToastBar.ShowAsync("Success! Mobile phone number verified.");
                    PhoneNumberView.Text = string.Empty;
                    SendCodeButton.IsEnabled = false;
                    // Runs Setup again so the page shows the newly verified number; this also
                    // resets the country to the first entry.
                    Setup();
                }
                else
                {
                    await ToastBar.ShowAsync("Unable to verify code. Please try again.");
                    PhoneNumberView.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the number with the API. A failed removal shows an
        /// alert and leaves all local state untouched.
        /// </summary>
        private async void DeleteCurrentPhoneNumberButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var confirm = await UserDialogs.Instance.ConfirmAsync("Removing your mobile phone number will turn off multi-factor authentication.", "Remove mobile phone number", "Continue", "Cancel");
                if (!confirm) return;

                // Sends the biometrics setting, and the response is expected to carry replacement
                // tokens.
                var request = new RemoveMobilePhoneInfoRequest { UseBiometrics = AppSettings.BiometricsEnabled };
                var deleteResult = await _myAccountApiService.RemoveMobilePhoneInfoAsync(request);

                if (!deleteResult.Success)
                {
                    ShowErrorAlert("An error has occurred.", "Please try again later.");
                    return;
                }

                // Each token is replaced only when the response carries a non-empty value; the
                // biometric token is also replaced only when biometrics are enabled.
                if (!string.IsNullOrEmpty(deleteResult.NewToken)) AppSettings.AuthToken = deleteResult.NewToken;
                if (!string.IsNullOrEmpty(deleteResult.NewRefreshToken.Token))
                    AppSettings.RefreshToken = deleteResult.NewRefreshToken.Token;

                if (AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(deleteResult.NewBiometricToken.Token))
                    AppSettings.BiometricToken = deleteResult.NewBiometricToken.Token;

                // Read before PhoneInfo is set to null below; a null flag counts as false, so no
                // call-setting update is sent.
                var allowCallsFromUserEnabled = UserData.PhoneInfo.AllowCallsFromMatchedUser.GetValueOrDefault();
                UserData.PhoneInfo = null;
                AppSettings.MfaCookie = string.Empty;
                UserData.MfaEnabled = false;

                // Turn off call from other parent
                if (allowCallsFromUserEnabled)
                    await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(false);

                _generalInfoPage.UpdateViewModel();
                await ToastBar.ShowAsync("Success! Mobile phone number removed.");
                PhoneNumberView.Text = string.Empty;
                SendCodeButton.IsEnabled = false;
                Setup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Prepends the selected country code and parses; if that is not a valid number, it parses
        /// the text alone. A parse exception or a number that is still invalid shows the inline
        /// error. API errors show an alert or return silently, and only success moves to the code
        /// popup.
        /// </summary>
        private async Task SendVerificationCodeAsync(string phoneNumber, bool newNumber = false)
        {
            try
            {
                // Splitting with an empty separator array splits on white space, so "+44   ▾"
                // becomes "+44". This overwrites Code on the shared list entry, so the trimmed
                // value stays for later uses of that entry.
                SelectedCountryCode.Code = SelectedCountryCode.Code.Split(Array.Empty<char>())[0];
                // With a null default region, the string must begin with "+" to be parsed, and the
                // prefix supplies it. Example: "+1" joined with "(202) 555-0123" parses to country
                // code 1 and national number 2025550123.
                var parsedNumber = _phoneNumberUtil.Parse(SelectedCountryCode.Code + phoneNumber, null);

                if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    // Retry without the selected prefix, for text that already carries its own
                    // country code; formatted digits with no "+" raise NumberParseException, which
                    // is handled below.
                    parsedNumber = _phoneNumberUtil.Parse(phoneNumber, null);

                    if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                    {
                        InvalidNumberLabel.IsVisible = true;
                        InvalidNumberLabel.Text = "Please enter a valid phone number.";
                        return;
                    }
                }

                InvalidNumberLabel.IsVisible = false;

                // Rebuilt from the parsed parts, so formatting punctuation is dropped: the example
                // above becomes "+12025550123".
                var request = new SendVerificationCodeRequest { PhoneNumber = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}" };

                var result = await _myAccountApiService.SendVerificationCodeAsync(request);
                if (!result.Success)
                {
                    // InvalidPhoneNumber and UnknownError show the same message; any other error
                    // code returns without feedback.
                    switch (result.ErrorCode)
                    {
                        default:
                            return;
                        case SendVerificationCodeError.InvalidPhoneNumber:
                            await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
                            return;
                        case SendVerificationCodeError.AttemptLimitReached:
                            await UserDialogs.Instance.AlertAsync("Too many attempts. Try again later or contact support for further assistance.");
                            return;
                        case SendVerificationCodeError.UnknownError:
                            await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
                            return;
                    }
                }

                // Set only after the send succeeds, and before the popup opens, because the popup
                // and the later save both read it.
                NumberToVerify = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}";
                await SetVerifyCodeStep();
            }
            catch (NumberParseException)
            {
                // The parse failed outright, so the same inline error is shown as for an invalid
                // number.
                InvalidNumberLabel.IsVisible = true;
                InvalidNumberLabel.Text = "Please enter a valid phone number.";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Applies the native picker's choice on non-Android platforms.
        /// </summary>
        private void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                var selectedIndex = picker.SelectedIndex;
                // An index of -1 means nothing is selected, so the current country is kept.
                if (selectedIndex != -1)
                {
                    SetSelectedCountryCode((CountryCode)picker.ItemsSource[selectedIndex]);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Keeps the entry's prefix and the formatter's region matched to the chosen country;
        /// existing text is not reformatted until it next changes.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                SelectedCountryCode = selectedCountryCode;
                PhoneNumberView.AssignPrefix(SelectedCountryCode.Code);
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Enables sending only when the text is non-empty, hides any earlier invalid-number error,
        /// then rewrites the entry as the formatter's output for just its digits.
        /// </summary>
        private void PhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                // Identical old and new values need no work, so the handler returns early.
                if (string.Equals(e.OldTextValue, e.NewTextValue)) return;

                if (e.NewTextValue == string.Empty)
                {
                    SendCodeButton.IsEnabled = false;
                }
                else
                {
                    SendCodeButton.IsEnabled = true;

                };

                InvalidNumberLabel.IsVisible = false;

                // Remove non-numeric characters from the text value
                var cleanedNumber = string.Empty;

                // The formatter keeps earlier digits, so it is cleared and fed the whole digit
                // sequence again on every change.
                _phoneNumberFormatter.Clear();
                // Each InputDigit call returns the full formatted text so far, so the last return
                // value is the result; text with no digits leaves it empty.
                foreach (char c in e.NewTextValue.Where(char.IsDigit))
                {
                    cleanedNumber = _phoneNumberFormatter.InputDigit(c);
                }
                // Writing the formatted text back contains the same digits, so formatting it again
                // produces the same string.
                PhoneNumberView.Text = cleanedNumber;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reformats like PhoneNumberEntry_TextChanged, but enables the send button on every change
        /// and leaves the invalid-number label as it is.
        /// </summary>
        private void NewPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                SendCodeButton.IsEnabled = true;

                if (string.Equals(e.OldTextValue, e.NewTextValue)) return;

                // Remove non-numeric characters from the text value
                var cleanedNumber = string.Empty;

                _phoneNumberFormatter.Clear();
                foreach (char c in e.NewTextValue.Where(char.IsDigit))
                {
                    cleanedNumber = _phoneNumberFormatter.InputDigit(c);
                }
                PhoneNumberView.Text = cleanedNumber;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
