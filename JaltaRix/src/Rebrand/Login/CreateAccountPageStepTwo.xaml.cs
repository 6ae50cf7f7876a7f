/*
 * Second sign-up step, where the user can turn on SMS multi-factor authentication or skip it. The
 * constructor picks a country, either from the dial code of a verified number passed in (parsed
 * with libphonenumber) or the first list entry. It then prefills or formats the phone entry
 * through an as-you-type formatter built for that country's region. Every country change goes
 * through SetSelectedCountryCode, which keeps the entry prefix and formatter in step. Sending the
 * code asks the account API to enable SMS MFA and opens a verification popup; a valid code, or
 * tapping skip, moves on to step three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneNumbers;
using JaltaRix.Models.Calling;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Pages.Login;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using JaltaRix.Rebrand.Xaml.Components;
using AutoMapper;

namespace JaltaRix.Rebrand.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateAccountPageStepTwo : BasePage
    {
        /// <summary>
        /// Current country: its Code is shown as the entry prefix and used to build the
        /// international string, and its RegionCode drives the formatter and the fallback national
        /// parse.
        /// </summary>
        private CountryCode _selectedCountryCode { get; set; }



        private readonly MyAccountApiService _myAccountApiService;

        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// The formatter keeps internal state, so the text handler clears it and replays every
        /// digit rather than feeding only the newest one.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;
        /// <summary>
        /// Order matters: index 0 (+1, US) is the default and the fallback when a verified number's
        /// dial code is not in this list. The same list is handed to the country selector popup.
        /// </summary>
        private List<CountryCode> _countryCodes = new List<CountryCode>() {
            new CountryCode()
            {
                Code = "+1",
                CountryDisplayText = "+1 (United States)",
                    RegionCode = "US"
                },
                new CountryCode()
                {
                    Code = "+44",
                    CountryDisplayText = "+44 (United Kingdom)",
                    RegionCode = "GB"
                },
                new CountryCode()
                {
                    Code = "+61",
                    CountryDisplayText = "+61 (Australia)",
                    RegionCode = "AU"
                }
            };
            private bool _phoneNumberTracked = false;

            /// <summary>
            /// An empty verifiedPhoneNumber means nothing is prefilled and the first country is
            /// used.
            /// </summary>
            public CreateAccountPageStepTwo(string verifiedPhoneNumber = "") : base()
            {
                InitializeComponent();

                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

                _phoneNumberUtil = PhoneNumberUtil.GetInstance();
                _selectedCountryCode = _countryCodes[0];

                if (!string.IsNullOrEmpty(verifiedPhoneNumber))
                {
                    // No default region is given, so the verified number must be in international
                    // form with a leading plus for libphonenumber to find its country code.
                    var phoneNumber = _phoneNumberUtil.Parse(verifiedPhoneNumber, null);
                    if (phoneNumber != null)
                    {
                        // A parsed country code of 44 becomes "+44", matching the United Kingdom
                        // entry; an unlisted code falls back to the first entry.
                        var verifiedNumberCountryCode = string.Format("+{0}", phoneNumber.CountryCode);

                        CountryCode selectedCountryCode = _countryCodes.Where(x => x.Code == verifiedNumberCountryCode).FirstOrDefault() ?? _countryCodes[0];

                        SetSelectedCountryCode(selectedCountryCode);

                        // Assign the phone number
                        EntryPhoneNumber.Text = phoneNumber.NationalNumber.ToString();
                    }
                }
                else
                {
                    SetSelectedCountryCode(_selectedCountryCode);

                    _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
                }
            }

            protected override void OnAppearing()
            {
                try
                {
                    // The prefix is reapplied each time the page appears, so it always matches
                    // _selectedCountryCode.
                    EntryPhoneNumber.AssignPrefix(_selectedCountryCode.Code);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
                base.OnAppearing();
            }

            /// <summary>
            /// Skipping MFA records a tracking event and goes straight to step three without
            /// calling the API.
            /// </summary>
            private async void SkipForNow_Tapped(System.Object sender, System.EventArgs e)
            {
                _eventTrackingService.TrackSignupSkipMfa();
                await PushPageAsync(new CreateAccountPageStepThree());
            }

            /// <summary>
            /// Field, prefix and formatter are updated together, so later typing is formatted for
            /// the chosen region. Failures are reported in the background instead of being thrown
            /// into UI event handlers.
            /// </summary>
            private void SetSelectedCountryCode(CountryCode selectedCountryCode)
            {
                try
                {
                    _selectedCountryCode = selectedCountryCode;
                    EntryPhoneNumber.AssignPrefix(_selectedCountryCode.Code);

                    _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }

            /// <summary>
            /// The number is accepted if either reading is valid: first as the selected dial code
            /// plus the typed digits, then as a national number in the selected region, which lets
            /// libphonenumber apply national conventions. The send button is enabled only when one
            /// of them passes. If Parse throws, for example on empty text, the exception escapes
            /// and the button keeps its previous state.
            /// </summary>
            private bool PerformValidation()
            {
                bool result = true;

                var phoneNumber = EntryPhoneNumber.Text.Trim();

                PhoneNumber parsePhoneNumber = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
                if (!_phoneNumberUtil.IsValidNumber(parsePhoneNumber))
                {
                    parsePhoneNumber = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                    if (!_phoneNumberUtil.IsValidNumber(parsePhoneNumber))
                    {
                        result = false;
                    }
                }
                ButtonSendCode.IsEnabled = result;
                return result;
            }

            /// <summary>
            /// The default empty message clears the label text whenever the error is hidden.
            /// </summary>
            private void SetErrorState(bool isError, string message = "")
            {
                InvalidNumberLabel.IsVisible = isError;
                InvalidNumberLabel.Text = message;
            }

            /// <summary>
            /// A cancelled popup leaves the current country untouched; otherwise its choice is
            /// applied through SetSelectedCountryCode.
            /// </summary>
            private void CountryCodePopup_Disappearing(object sender, EventArgs e)
            {
                try
                {
                    CountryCodeSelectorPopup countryCodeSelectorPopup = sender as CountryCodeSelectorPopup;
                    if (countryCodeSelectorPopup.IsCancelled)
                    {
                        return;
                    }
                    SetSelectedCountryCode(countryCodeSelectorPopup.SelectedCountryCode);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }


            /// <summary>
            /// This runs however the verification popup closes; only a valid code shows the
            /// three-second toast and advances to step three.
            /// </summary>
            private async void MfaPopup_Disappearing(object sender, EventArgs e)
            {
                try
                {
                    bool success = (sender as VerifyCodePopup).CodeIsValid;
                    if (success)
                    {
                        await ToastBar.ShowAsync("Multi-Factor Authentication Enabled.", 3000, false, true, "");

                        await PushPageAsync(new CreateAccountPageStepThree());
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
                
            }

            #region InputSetup
            /// <summary>
            /// The popup opens with the current country preselected, and its result is picked up
            /// when it disappears.
            /// </summary>
            private async void EntryPhoneNumber_PrefixTapped()
            {
                try
                {
                    CountryCodeSelectorPopup countryCodeSelectorPopup = new CountryCodeSelectorPopup(_countryCodes);
                    countryCodeSelectorPopup.SelectedCountryCode = _selectedCountryCode;
                    countryCodeSelectorPopup.Disappearing += CountryCodePopup_Disappearing;

                    await ShowPopupPageAsync(countryCodeSelectorPopup);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }

            /// <summary>
            /// Focusing the entry hides any earlier invalid-number message.
            /// </summary>
            private void EntryPhoneNumber_Focused(object sender, FocusEventArgs e)
            {
                SetErrorState(false);
            }


            /// <summary>
            /// The same two-step parse as PerformValidation is repeated here, but a failure now
            /// shows an inline error instead of only disabling the button.
            /// </summary>
            private async void SendCodeButton_Clicked(object sender, EventArgs e)
            {
                try
                {
                    var phoneNumber = EntryPhoneNumber.Text.Trim();

                    PhoneNumber parsePhoneNumber = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
                    if (!_phoneNumberUtil.IsValidNumber(parsePhoneNumber))
                    {
                        parsePhoneNumber = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                        if (!_phoneNumberUtil.IsValidNumber(parsePhoneNumber))
                        {
                            SetErrorState(true, "Please enter a valid phone number.");
                            return;
                        }
                    }

                    // The request uses the parsed parts, not the typed text: dial code 1 and
                    // national number 2025550100 give "+12025550100".
                    var request = new EnableMfaSmsRequest
                    {
                        PhoneNumber = string.Format("+{0}{1}", parsePhoneNumber.CountryCode, parsePhoneNumber.NationalNumber)
                    };

                    var result = await _myAccountApiService.EnableMfaSmsAsync(request);
                    if (result.Success)
                    {
                        _eventTrackingService.TrackSignupSendMfa();
                        // The popup receives the same normalized number that was sent to the API.
                        VerifyCodePopup verifyCodePopup = new VerifyCodePopup(request.PhoneNumber, true);
                        verifyCodePopup.Disappearing += MfaPopup_Disappearing;
                        await ShowPopupPageAsync(verifyCodePopup);
                        return;
                    }

                    // InvalidPhoneNumber and PhoneNumberTaken show the same generic alert,
                    // Throttled has its own message, and any other code shows nothing.
                    switch (result.ErrorCode)
                    {
                        case EnableMfaSmsError.InvalidPhoneNumber:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.PhoneNumberTaken:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.Throttled:
                            ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }

            /// <summary>
            /// The text is rebuilt from its digits alone, so spaces, brackets and any typed plus
            /// sign are dropped. The output of the last InputDigit call becomes the new text. If
            /// there are no digits, the text becomes empty, and the NumberParseException that
            /// validation then throws is swallowed below.
            /// </summary>
            private void EntryPhoneNumber_TextChangedEvent(object sender, TextChangedEventArgs e)
            {
                try
                {
                    // Assigning EntryPhoneNumber.Text below can re-enter this handler. This check
                    // stops the work when the text did not actually change.
                    if (string.Equals(e.OldTextValue, e.NewTextValue))
                    {
                        return;
                    }

                    string prettyNumber = string.Empty;
                    _phoneNumberFormatter.Clear();
                    var inputCharArray = e.NewTextValue.ToCharArray();
                    foreach (var inputChar in inputCharArray)
                    {
                        if (Char.IsDigit(inputChar))
                        {
                            prettyNumber = _phoneNumberFormatter.InputDigit(inputChar);
                        }
                    }

                    EntryPhoneNumber.Text = prettyNumber;
                    PerformValidation();
                }
                catch (NumberParseException) { } // Do nothing, just don't crash
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }

            /// <summary>
            /// Signing out hands control to the navigation service to exit the application; errors
            /// are only reported.
            /// </summary>
            private async void SignOut_Tapped(object sender, EventArgs e)
            {
                try
                {
                    await _mainNavigationService.ExitApplicationAsync();
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }

            #endregion
        }
    }
