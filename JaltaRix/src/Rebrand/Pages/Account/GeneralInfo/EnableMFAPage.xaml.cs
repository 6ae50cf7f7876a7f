/*
 * Lets the user register a mobile number for SMS multi-factor authentication. Digits are formatted
 * while typed for the selected region. On send, the number is checked first with the selected
 * country prefix and then on its own, and the account API is asked to text a code, which a
 * verification popup then checks. The two constructors choose who receives the outcome: from the
 * general info page, success refreshes that page, shows a toast and pops; from the payments page,
 * results go to that page's UpdateMfaStatus. A verified mobile number on file is prefilled and
 * enables sending at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PhoneNumbers;
using JaltaRix.Data;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Pages.Payments;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnableMFAPage : BaseSubPage
    {
        /// <summary>
        /// Created in Setup and reused for every format, parse and validity check.
        /// </summary>
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// An as-you-type formatter is bound to one region, so it is recreated whenever the country
        /// changes.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;
        /// <summary>
        /// Shared by the picker and the selector popup; entry 0 is the default country applied in
        /// Setup.
        /// </summary>
        private readonly List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode() { Code = "+1",   CountryDisplayText = "+1 (United States)",   RegionCode = "US" },
            new CountryCode() { Code = "+44",  CountryDisplayText = "+44 (United Kingdom)", RegionCode = "GB" },
            new CountryCode() { Code = "+61",  CountryDisplayText = "+61 (Australia)",      RegionCode = "AU" },
        };

        private string NumberToVerify { get; set; }
        /// <summary>
        /// Its Code is shown as the input prefix and prepended when parsing, and its RegionCode
        /// drives the formatter.
        /// </summary>
        private CountryCode SelectedCountryCode { get; set; }
        private readonly MyAccountApiService _myAccountApiService;

        /// <summary>
        /// Set only by the general-info constructor and null on the payments path; OnDisappearing
        /// checks it before refreshing that page.
        /// </summary>
        private GeneralInfoPage _generalInfoPage;

        //Payments MFA
        private PaymentsMFAPage _paymentsMFAPage;

        /// <summary>
        /// InitializeComponent must run before AttachNavigation and Setup, because both touch the
        /// named XAML elements.
        /// </summary>
        public EnableMFAPage(GeneralInfoPage generalInfoPage) : base(true)
        {
            _myAccountApiService = Startup.ServiceProvider
                .GetService<MyAccountApiService>();
            _generalInfoPage = generalInfoPage;
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);
            Setup();
        }

        public EnableMFAPage(PaymentsMFAPage paymentsMFAPage) : base(true)
        {
            _myAccountApiService = Startup.ServiceProvider
                .GetService<MyAccountApiService>();

            _paymentsMFAPage = paymentsMFAPage;
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);

            //No back button showing up here
            this.PageHeader.BackButtonIsVisible = false;
            // Highlights the Payments footer tab because this path is entered from payments.
            this.PageFooter.SelectedTab = Enums.NavigationFooterTabEnum.Payments;

            //Setup the rest (autofill settings...)
            Setup();
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// The popup opens with the current country preselected; its choice is read back in
        /// CountryCodePopup_Disappearing.
        /// </summary>
        private async void PhoneNumberView_PrefixTapped()
        {
            try
            {
                var countryCodesSelectorPopup = new CountryCodeSelectorPopup(_countryCodes);
                countryCodesSelectorPopup.SelectedCountryCode = SelectedCountryCode;
                countryCodesSelectorPopup.Disappearing += CountryCodePopup_Disappearing;
                await ShowPopupPageAsync(countryCodesSelectorPopup);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        private void CountryCodePopup_Disappearing(object sender, System.EventArgs e)
        {
            try
            {
                var popup = sender as CountryCodeSelectorPopup;

                // A cancelled popup leaves the country, prefix and formatter unchanged.
                if (popup.IsCancelled)
                    return;

                SetSelectedCountryCode(popup.SelectedCountryCode);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Updates the selection, the shown prefix and the formatter together, so later typing
        /// formats for the new region.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                SelectedCountryCode = selectedCountryCode;
                PhoneNumberView.AssignPrefix(SelectedCountryCode.Code);
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// SetupTextEntries only queues its prefix update on the main thread. When Setup runs on
        /// the UI thread, as from the constructors, that update runs after SelectedCountryCode is
        /// set below, so it sees the default country.
        /// </summary>
        private void Setup()
        {
            try
            {
                SetupTextEntries();
                _phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();

                CountryCodePicker.ItemsSource = _countryCodes;
                CountryCodePicker.ItemDisplayBinding = new Binding($"{nameof(CountryCode.CountryDisplayText)}");
                CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;
                // With the list above, the default is "+1" with region "US".
                SelectedCountryCode = _countryCodes[0];
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);

                if (UserData.PhoneInfo != null)
                {
                    // A null verification flag counts as unverified, so only a number confirmed
                    // true is prefilled.
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue && UserData.PhoneInfo.IsUserMobilePhoneVerified.Value)
                    {
                        // An empty stored number shows "N/A"; a stored one goes through the North
                        // American friendly formatter whatever country is selected.
                        string userPhoneNumber = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone)
                        ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone)
                        : "N/A";

                        //Trigger events
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            PhoneNumberView.Text = userPhoneNumber;
                            SendCodeButton.IsEnabled = true;
                        });
                        return;
                    }
                }

                //Reset
                PhoneNumberView.Text = string.Empty;
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Reformats the whole field on each edit and enables sending once any formatted text
        /// exists.
        /// </summary>
        private void PhoneNumberEntry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                //Avoid to take care of the event when you are changing the country code
                if (e.OldTextValue == e.NewTextValue)
                {
                    return;
                }

                string formattedPhoneNumber = string.Empty;

                // The formatter keeps state, so it is cleared and fed every digit again. This
                // keeps deletions and edits in the middle of the text correct. Dashes, spaces and
                // brackets from earlier formatting are skipped, and text with no digits yields an
                // empty string.
                _phoneNumberFormatter.Clear();
                foreach (char c in e.NewTextValue)
                {
                    // Each InputDigit returns the formatting of all digits so far, so the last
                    // return is the whole number.
                    if (char.IsDigit(c))
                        formattedPhoneNumber = _phoneNumberFormatter.InputDigit(c);
                }

                PhoneNumberView.Text = formattedPhoneNumber;
                if (PhoneNumberView.Text.ToString() != string.Empty)
                    SendCodeButton.IsEnabled = true;
            }
            catch (NumberParseException)
            {
                /*Nothing, just on num input exception*/
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SendCodeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Surrounding whitespace is trimmed before parsing.
                await SendVerificationCodeAsync(PhoneNumberView.Text.Trim());
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        private async Task SendVerificationCodeAsync(string phoneNumber, bool newNumber = false)
        {
            try
            {
                // Tries the text as a national number under the selected prefix. For example, "+1"
                // with "212 555 0100" parses "+1212 555 0100".
                PhoneNumbers.PhoneNumber phoneNumberParsed = _phoneNumberUtil.Parse($"{SelectedCountryCode.Code}{phoneNumber}", null);
                if (!_phoneNumberUtil.IsValidNumber(phoneNumberParsed))
                {
                    // Fallback for text that carries its own leading "+" country code. With no
                    // default region, text lacking "+" throws NumberParseException, which is
                    // caught below.
                    phoneNumberParsed = _phoneNumberUtil.Parse(phoneNumber, null);
                    if (!_phoneNumberUtil.IsValidNumber(phoneNumberParsed))
                    {
                        InvalidNumberLabel.IsVisible = true;
                        InvalidNumberLabel.Text = "Please enter a valid phone number.";
                        return; //Not a valid number
                    }
                }

                InvalidNumberLabel.IsVisible = false;

                var req = new EnableMfaSmsRequest()
                {
                    PhoneNumber = $"+{phoneNumberParsed.CountryCode}{phoneNumberParsed.NationalNumber}",
                };
                var result = await _myAccountApiService.EnableMfaSmsAsync(req);

                if (result.Success)
                {
                    // The popup receives the same normalized number sent to the API.
                    var verifyCodePopup = new VerifyCodePopup(req.PhoneNumber, this);
                    verifyCodePopup.Disappearing += MfaPopup_Disappearing;
                    await ShowPopupPageAsync(verifyCodePopup);
                }
                else
                {
                    // Default and OnCooldown show the same generic message. BadRequest is
                    // presented as too many attempts. Any other ErrorCode falls through with no
                    // message.
                    switch (result.ErrorCode)
                    {
                        case EnableMfaSmsError.Default:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.OnCooldown:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.BadRequest:
                            //Custom payments MFA behavior
                            if (this._paymentsMFAPage != null)
                            {
                                // On the payments path the status goes back to that page and this
                                // page is popped instead of showing an alert.
                                _paymentsMFAPage.UpdateMfaStatus(false, true);
                                await Navigation.PopAsync();
                            }
                            else
                            {
                                ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                            }
                            break;


                    }
                }
            }
            catch (NumberParseException)
            {
                InvalidNumberLabel.IsVisible = true;
                InvalidNumberLabel.Text = "Please enter a valid phone number.";
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Reacts only to a popup closed with a valid code; cancellation or an invalid code leaves
        /// the page as is.
        /// </summary>
        private void MfaPopup_Disappearing(object sender, System.EventArgs e)
        {
            try
            {
                var popup = sender as VerifyCodePopup;

                if (popup.IsCancelled)
                    return;

                if (popup.CodeIsValid)
                {
                    //Custom Payments Behavior
                    if (this._paymentsMFAPage != null)
                    { 
                        // On the payments path the status is passed back, but this page does not
                        // pop itself.
                        _paymentsMFAPage.UpdateMfaStatus(true, false);
                    }
                    else
                    {
                        // Reached only when no payments page is set, which is the general-info
                        // constructor that sets _generalInfoPage, so UpdateView can use it.
                        UpdateView();
                    }
                }
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Refreshes the general info page whenever this page disappears, so it can show any change
        /// in MFA status.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (this._generalInfoPage != null)
            {
                this._generalInfoPage.UpdateViewModel();
            }
        }

        private void SetupTextEntries()
        {
            //Assign the country code to the country code label
            Device.BeginInvokeOnMainThread(() => {
                PhoneNumberView.AssignPrefix(SelectedCountryCode.Code);
            });
        }

        /// <summary>
        /// SelectedIndex -1 means nothing is selected, so the current country is kept.
        /// </summary>
        private void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                int selectedIndex = picker.SelectedIndex;

                if (selectedIndex != -1)
                {
                    SetSelectedCountryCode((CountryCode)picker.ItemsSource[selectedIndex]);
                }
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }

        /// <summary>
        /// Refreshes the general info page, shows a 3000 ms success toast, and only after the toast
        /// is awaited pops this page.
        /// </summary>
        public async void  UpdateView()
        {
            _generalInfoPage.UpdateViewModel();
            await ToastBar.ShowAsync("Success! Multi-factor authentication enabled.",3000,false,true);
            await this.PopPageAsync();
        }

        /// <summary>
        /// Opens the separate phone number editing page on top of this one.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await this.PushPageAsync(new EditPhoneNumber());
            }
            catch (Exception ex) { RaygunHelper.SendInBackground(ex); }
        }
    }
}
