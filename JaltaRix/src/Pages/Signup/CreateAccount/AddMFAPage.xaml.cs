/*
 * Collects a phone number, checks it with libphonenumber against one of three country codes, and
 * turns on SMS multi-factor authentication through the account API. As the user types, the entry
 * is reformatted for the selected region and checked again, which recolors the submit button.
 * Submitting sends the normalized number and opens an MFAPopup. When that popup disappears, the
 * code it holds is confirmed, the new tokens are stored, and navigation depends on which entry
 * point opened the page. Every handler reads the selected country code and its formatter, so both
 * must be set before any text change or submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using PhoneNumbers;
using Plugin.Fingerprint.Abstractions;
using JaltaRix.Data;
using JaltaRix.Models.Calling;
using JaltaRix.Pages.Navigation;
using JaltaRix.Pages.Signup.GuidedMatching;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.CreateAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMFAPage : BaseContentPage
    {
        /// <summary>
        /// The order here is relied on. Index 0 is the default when no verified number is given or
        /// its country is not listed, and the Android action sheet adds entries 0, 1 and 2 by fixed
        /// index.
        /// </summary>
        private List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode() { Code = "+1", CountryDisplayText = "+1 (United States)", RegionCode = "US" },
            new CountryCode() { Code = "+44", CountryDisplayText = "+44 (United Kingdom)", RegionCode = "GB" },
            new CountryCode() { Code = "+61", CountryDisplayText = "+61 (Australia)", RegionCode = "AU" }
        };

        private CountryCode _selectedCountryCode { get; set; }
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Rebuilt for the current region whenever the country changes, so formatting follows the
        /// selected code.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;

        /// <summary>
        /// Entry point that opened the page. It decides the header text, which events are tracked,
        /// and where navigation goes after success or cancel.
        /// </summary>
        private AddMfaFromPageType FromPageType { get; set; }

        private readonly MyAccountApiService _myAccountApiService;
        /// <summary>
        /// Ensures the phone-field tracking event fires at most once per page instance.
        /// </summary>
        private bool _phoneNumberTracked;

        public AddMFAPage(AddMfaFromPageType fromPageType, string verifiedPhoneNumber = "") : base(true)
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            InitializeComponent();

            FromPageType = fromPageType;

            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            }

            // Set header text
            if (fromPageType == AddMfaFromPageType.MatchPage || fromPageType == AddMfaFromPageType.AccountSettings || fromPageType == AddMfaFromPageType.Payments)
            {
                // For these three entry points the step label is hidden and the cancel button
                // reads Back, which matches CancelButton_Clicked popping the page for the same
                // three types.
                StepLabel.IsVisible = false;
                CancelButton.Text = "Back";
                HeaderLabel.Text = "Set up additional security for your account.";
            }

            // setup country code picker
            CountryCodePicker.ItemsSource = _countryCodes;
            // Picker rows show CountryDisplayText, e.g. "+44 (United Kingdom)", while
            // CountryCodeDisplay shows only the Code.
            CountryCodePicker.ItemDisplayBinding = new Binding("CountryDisplayText");
            CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;

            _phoneNumberUtil = PhoneNumberUtil.GetInstance();

            // verify we support the country code for the account
            if (!string.IsNullOrEmpty(verifiedPhoneNumber))
            {
                // Parsed with no default region, so the verified number must start with + and its
                // country code. For "+61412345678" the country code is 61, which becomes "+61"
                // below and matches Australia.
                PhoneNumber phoneNumber = _phoneNumberUtil.Parse(verifiedPhoneNumber, null);

                if (phoneNumber != null)
                {
                    string verifiedNumberCountryCode = string.Format("+{0}", phoneNumber.CountryCode);
                    // Only the three listed country codes are selectable. A verified number from
                    // any other country falls back to the first entry in the list.
                    var countryCodeHit = _countryCodes.Where(x => x.Code == verifiedNumberCountryCode).FirstOrDefault();
                    if (countryCodeHit != null)
                    {
                        SetSelectedCountryCode(countryCodeHit);
                    }
                    else
                    {
                        SetSelectedCountryCode(_countryCodes[0]);
                    }

                    // Only the national part goes into the entry, e.g. 412345678, because the
                    // country code is shown separately.
                    PhoneNumberEntry.Text = phoneNumber.NationalNumber.ToString();
                }
            }
            else
            {
                // Set directly instead of through SetSelectedCountryCode, but the formatter is
                // still created so the text-change handler has one for the default +1 region.
                _selectedCountryCode = _countryCodes[0];
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
            }
        }

        /// <summary>
        /// Validates the entry, sends the normalized number to enable SMS MFA, and on success opens
        /// the code popup, whose closing drives MfaPopup_Disappearing. Any exception is reported
        /// and swallowed, and the page stays as it is.
        /// </summary>
        async void CreateAccountButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                var phoneNumber = PhoneNumberEntry.Text.Trim();
                // First attempt: the selected code is prefixed, so "+44" and "7700 900123" give
                // "+447700 900123", parsed with no default region.
                PhoneNumber parsedNumber = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);

                // validate if they put their number with country code or not
                if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    // Fallback: the raw entry is parsed with the selected region as default. This
                    // covers input that already carries its own + country code, where the prefixed
                    // string would have doubled it.
                    parsedNumber = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);

                    if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                    {
                        // error display
                        InvalidNumberLabel.IsVisible = true;
                        InvalidNumberLabel.Text = "Please enter a valid phone number.";
                        return;
                    }
                }

                // Normalized to + then country code then national number, so 44 and 7700900123
                // give "+447700900123". The same string is passed to the popup.
                var req = new EnableMfaSmsRequest() { PhoneNumber = string.Format("+{0}{1}", parsedNumber.CountryCode, parsedNumber.NationalNumber) };

                var result = await _myAccountApiService.EnableMfaSmsAsync(req);

                if (result.Success)
                {
                    // track mfa send
                    switch (FromPageType)
                    {
                        // Only account creation and the match page track this step; the other
                        // entry points send no event.
                        case AddMfaFromPageType.CreateAccount:
                            _eventTrackingService.TrackSignupSendMfa();
                            break;
                        case AddMfaFromPageType.MatchPage:
                            _eventTrackingService.TrackMatchingSendMfa();
                            break;
                    }

                    // show otp Popup
                    MFAPopup popup = new MFAPopup(req.PhoneNumber);
                    // Confirmation runs when the popup closes, so the code is read from the popup
                    // at that moment rather than here.
                    popup.Disappearing += MfaPopup_Disappearing;
                    await ShowPopupPageAsync(popup);
                }
                else
                {
                    // InvalidAuthToken and ProviderError share a generic message. Error codes not
                    // listed here show no alert.
                    switch (result.ErrorCode)
                    {
                        case ALRITRA.Core.DTOs.UserAccount.Results.EnableMfaSmsError.InvalidAuthToken:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case ALRITRA.Core.DTOs.UserAccount.Results.EnableMfaSmsError.ProviderError:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case ALRITRA.Core.DTOs.UserAccount.Results.EnableMfaSmsError.TooManyAttempts:
                            ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reads the code entered in the closed popup and confirms it with the API. On success it
        /// marks MFA enabled, stores the returned tokens and navigates according to FromPageType.
        /// </summary>
        private async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // sender is the MFAPopup this handler was attached to in
                // CreateAccountButton_Clicked.
                var parsedPopup = sender as MFAPopup;

                string mfaCode = parsedPopup.MfaSmsCode;

                // The same BiometricsEnabled setting sent here later decides whether a returned
                // biometric token is stored.
                var confirmEnableMfaSmsReq = new ConfirmEnableMfaSmsRequestV3()
                {
                    Code = mfaCode,
                    UseBiometrics = AppSettings.BiometricsEnabled
                };

                var response = await _myAccountApiService.ConfirmEnableMfaSmsAsync(confirmEnableMfaSmsReq);

                if (response.Success)
                {
                    // track mfa verify
                    switch (FromPageType)
                    {
                        case AddMfaFromPageType.CreateAccount:
                            _eventTrackingService.TrackSignupVerifyMfa();
                            break;
                        case AddMfaFromPageType.MatchPage:
                            _eventTrackingService.TrackMatchingVerifyMfa();
                            break;
                    }

                    UserData.MfaEnabled = true;

                    // The auth token is always replaced on success. The refresh and biometric
                    // tokens below are replaced only when the response carries non-empty values.
                    AppSettings.AuthToken = response.NewToken;

                    if (!string.IsNullOrEmpty(response.NewRefreshToken.Token))
                    {
                        AppSettings.RefreshToken = response.NewRefreshToken.Token;
                    }

                    if (AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(response.NewBiometricToken.Token))
                    {
                        AppSettings.BiometricToken = response.NewBiometricToken.Token;
                    }

                    ToastConfig toastConfig = new ToastConfig("Multi-Factor Authentication Enabled.") { Position = ToastPosition.Top, Duration = TimeSpan.FromSeconds(3), BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"), MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"), Icon = "check.png" };
                    UserDialogs.Instance.Toast(toastConfig);

                    // Account settings and the match page return to the previous page. Payments
                    // resets the navigation root to the money transfer landing page. Account
                    // creation moves on to UpdateMatchInfoPage, the same page that skipping leads
                    // to.
                    if (FromPageType == AddMfaFromPageType.AccountSettings || FromPageType == AddMfaFromPageType.MatchPage)
                    {
                        await Navigation.PopAsync();
                    }
                    else if (FromPageType == AddMfaFromPageType.Payments)
                    {
                        SetRootNavigationPage(new MoneyTransfer.LandingPage(true));
                    }
                    else if (FromPageType == AddMfaFromPageType.CreateAccount)
                    {
                        await PushNavigationPage(new UpdateMatchInfoPage(), false, false);
                    }
                }
                else
                {
                    // Only these two error codes show an alert, and ExceededAttemptLimit is
                    // presented as an incorrect-code prompt. Other failures close without a
                    // message.
                    if (response.ErrorCode == ALRITRA.Core.DTOs.UserAccount.Results.ConfirmEnableMfaSmsError.ExceededAttemptLimit)
                    {
                        ShowErrorAlert("Incorrect Code", "Please try again.");
                    }

                    if (response.ErrorCode == ALRITRA.Core.DTOs.UserAccount.Results.ConfirmEnableMfaSmsError.MfaSmsCodeExpired)
                    {
                        ShowErrorAlert("Verification Code Expired", "Please try again.");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only colors change, so the button stays tappable in both states and
        /// CreateAccountButton_Clicked runs its own validation. The update is marshaled to the main
        /// thread because UI properties are set there.
        /// </summary>
        void SetCreateAccountButtonAppearance(bool fieldsPassValidation)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (fieldsPassValidation)
                {
                    CreateAccountButton.BackgroundColor = Color.FromHex("#0A6968");
                    CreateAccountButton.TextColor = Color.White;
                }
                else
                {
                    CreateAccountButton.BackgroundColor = Color.LightGray;
                    CreateAccountButton.TextColor = Color.White;
                }
            });
        }

        /// <summary>
        /// Mirrors the success navigation. The three non-signup entry points pop back, while
        /// account creation records the skip and continues to UpdateMatchInfoPage without MFA.
        /// </summary>
        async void CancelButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (FromPageType == AddMfaFromPageType.MatchPage || FromPageType == AddMfaFromPageType.AccountSettings || FromPageType == AddMfaFromPageType.Payments)
            {
                await Navigation.PopAsync();
            }
            else if (FromPageType == AddMfaFromPageType.CreateAccount)
            {
                _eventTrackingService.TrackSignupSkipMfa();
                await PushNavigationPage(new UpdateMatchInfoPage(), false, false);
            }
        }

        /// <summary>
        /// Runs the same two-step parse as CreateAccountButton_Clicked: first the entry prefixed
        /// with the selected code, then the raw entry with the selected region. The result colors
        /// the button and is also returned. Parse can throw NumberParseException on text it cannot
        /// read, which the text-change handler catches.
        /// </summary>
        private bool PerformValidation()
        {
            bool fieldsPassValid = true;

            var phoneNumber = PhoneNumberEntry.Text.Trim();
            PhoneNumber parsedNumber = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);

            // validate if they put their number with country code or not
            if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
            {
                parsedNumber = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);

                if (!_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    fieldsPassValid = false;
                }
            }

            SetCreateAccountButtonAppearance(fieldsPassValid);
            return fieldsPassValid;
        }

        /// <summary>
        /// On Android the choices come from an Acr.UserDialogs action sheet. Elsewhere, focusing
        /// the picker opens its native list, and the choice arrives through
        /// CountryCodePicker_SelectedIndexChanged. Both paths end in SetSelectedCountryCode.
        /// </summary>
        void CountryCodeGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // open native menu
                    var config = new ActionSheetConfig()
                                .SetCancel("Cancel")
                                .Add(_countryCodes[0].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[0]))
                                .Add(_countryCodes[1].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[1]))
                                .Add(_countryCodes[2].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[2]));

                    UserDialogs.Instance.ActionSheet(config);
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
        /// Reformats the entry on every change and then checks it again. Unparsable input ends the
        /// handler without a message.
        /// </summary>
        void PhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // validate
                if (String.Equals(e.OldTextValue, e.NewTextValue))
                {
                    // entry change triggered from setting same value from codebehind, so we can exit
                    return;
                }

                string formattedPhoneNum = string.Empty;
                // Cleared so the whole text is fed again from scratch. Each digit fed returns the
                // formatted string so far, and non-digit characters left by earlier formatting are
                // dropped and rebuilt. Text with no digits leaves the result empty.
                _phoneNumberFormatter.Clear();
                string textValue = e.NewTextValue;

                for (int i = 0; i < textValue.Length; i++)
                {
                    char c = textValue[i];
                    if (char.IsDigit(c))
                    {
                        formattedPhoneNum = _phoneNumberFormatter.InputDigit(c);
                    }
                }

                // Setting Text raises TextChanged again. That pass feeds the same digits and
                // writes back the same string, so repeated formatting settles instead of looping.
                PhoneNumberEntry.Text = formattedPhoneNum;

                PerformValidation();
            }
            catch (NumberParseException)
            {
                // no need to display a message for the formatter
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Keeps the selected code, its display and the formatter in step. The formatter is
        /// replaced, not cleared, so it uses the new region's rules. Text already in the entry is
        /// not reformatted until it next changes.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                _selectedCountryCode = selectedCountryCode;
                CountryCodeDisplay.Text = _selectedCountryCode.Code;
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Handles picker choices on platforms other than Android.
                Picker picker = (Picker)sender;
                int selectedIndex = picker.SelectedIndex;

                // validate we are not on an unselected / placeholder state
                if (selectedIndex != -1)
                {
                    // ItemsSource is _countryCodes, so the index maps directly to a CountryCode.
                    // An index of -1 (no selection) is skipped above.
                    SetSelectedCountryCode((CountryCode)picker.ItemsSource[selectedIndex]);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PhoneNumberEntry_Focused(object sender, FocusEventArgs e)
        {
            // Hides the invalid-number message as soon as the user returns to the field.
            InvalidNumberLabel.IsVisible = false;
        }

        private void PhoneNumberEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Tracks only once, and only if the field holds some text when it loses focus. Only
            // account creation and the match page have events, but the flag is set for every entry
            // point.
            if (!string.IsNullOrEmpty(PhoneNumberEntry.Text) && !_phoneNumberTracked)
            {
                switch (FromPageType)
                {
                    case AddMfaFromPageType.CreateAccount:
                        _eventTrackingService.TrackSignupMfaPhoneNumberField();
                        break;
                    case AddMfaFromPageType.MatchPage:
                        _eventTrackingService.TrackMatchingMfaPhoneNumberField();
                        break;
                }

                _phoneNumberTracked = true;
            }
        }
    }
}
