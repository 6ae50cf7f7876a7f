/*
 * Lets the user add, verify, change or remove their mobile phone number, driving a code-entry
 * popup and updating the shared account state. Setup shows either the change-number step (if a
 * verified number is on record) or the send-code step. A send button parses the entered digits
 * with the chosen country prefix and asks the server to text a code. The resulting number is kept
 * in NumberToVerify for the MFAPopup, whose Disappearing handler confirms the code and saves the
 * number locally. Both phone entries reformat themselves as typed through one AsYouTypeFormatter,
 * which is rebuilt whenever the country changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Models.Calling;
using JaltaRix.Services.Api;
using PhoneNumbers;
using JaltaRix.Data;
using JaltaRix.Pages.Navigation;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhoneNumberVerifyPage : BaseContentPage
    {
        /// <summary>
        /// Obtained in Setup; every parse, validation and formatter creation below goes through it,
        /// so Setup must run before any handler.
        /// </summary>
        PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// One formatter shared by both phone entries; SetSelectedCountryCode replaces it so typing
        /// follows the newly chosen region.
        /// </summary>
        AsYouTypeFormatter _phoneNumberFormatter;
        readonly MyAccountApiService _myAccountApiService;
        /// <summary>
        /// Starts as the first country in the list; its Code is prefixed to the typed digits when
        /// parsing.
        /// </summary>
        CountryCode SelectedCountryCode { get; set; }
        /// <summary>
        /// Normalised "+&lt;country code&gt;&lt;national number&gt;" form, set only after the
        /// server accepted the send request; the popup shows it and a confirmed code saves it to
        /// UserData.
        /// </summary>
        string NumberToVerify { get; set; }
        /// <summary>
        /// Null when the page is built with the parameterless constructor; invoked only after a
        /// code is confirmed.
        /// </summary>
        EventHandler OnSuccessfulVerify { get; set; }

        #region Country Codes
        /// <summary>
        /// Order matters: Setup defaults to index 0 and the Android action sheet addresses entries
        /// 0, 1 and 2 directly, so adding or reordering entries means updating that sheet too.
        /// </summary>
        readonly List<CountryCode> _countryCodes = new List<CountryCode>() {
            new CountryCode() { Code = "+1", CountryDisplayText = "+1 (United States)", RegionCode = "US" },
            new CountryCode() { Code = "+44", CountryDisplayText = "+44 (United Kingdom)", RegionCode = "GB" },
            new CountryCode() { Code = "+61", CountryDisplayText = "+61 (Australia)", RegionCode = "AU" }
        };
        #endregion

        #region Constructors
        public PhoneNumberVerifyPage() : base(true)
		{
            InitializeComponent ();

            // Resolved from the app-wide service provider rather than injected; Setup does not use
            // it, so it only needs to exist before the first button press.
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            Setup();
        }

        public PhoneNumberVerifyPage(EventHandler onSuccessfulVerify) : base(true)
        {
            InitializeComponent();

            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            // Stored before Setup so the callback is in place for the whole life of the page.
            OnSuccessfulVerify = onSuccessfulVerify;

            Setup();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Wires the country picker, picks the default country, and chooses which step to show. Any
        /// exception is reported and leaves both steps at their XAML visibility.
        /// </summary>
        void Setup()
        {
            try
            {
                _phoneNumberUtil = PhoneNumberUtil.GetInstance();
                CountryCodePicker.ItemsSource = _countryCodes;
                CountryCodePicker.ItemDisplayBinding = new Binding("CountryDisplayText");
                // Subscribed after ItemsSource is set and no SelectedIndex is assigned, so no
                // selection event fires during setup; SelectedCountryCode is set directly on the
                // next line instead.
                CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;
                SelectedCountryCode = _countryCodes[0];
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);

                // Only a non-null PhoneInfo whose verified flag is present and true leads to the
                // change-number step; a null flag, false, or missing PhoneInfo all fall through to
                // the send-code step.
                if (UserData.PhoneInfo != null)
                {
                    if (UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue)
                    {
                        if (UserData.PhoneInfo.IsUserMobilePhoneVerified.Value)
                        {
                            // An empty or null stored number shows "N/A"; otherwise the stored
                            // value is passed to the helper for display.
                            var numberFormatted = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone) : "N/A";
                            // The label update is marshalled to the UI thread, while the step
                            // switch below runs directly on the current thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CurrentPhoneNumberLabel.Text = numberFormatted;
                            });
                            SetChangeNumberStep();
                            return;
                        }
                    }

                }
                SetSendCodeStep();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The two steps are shown one at a time; this and SetChangeNumberStep always set both
        /// flags so exactly one is visible.
        /// </summary>
        void SetSendCodeStep() 
        {
            SendCodeStep.IsVisible = true;
            ChangeNumberStep.IsVisible = false;
        }

        /// <summary>
        /// Hands NumberToVerify to the popup and listens for it closing; the confirm flow continues
        /// in MfaPopup_Disappearing, not after this await.
        /// </summary>
        async Task SetVerifyCodeStep()
        {
            var mfaPopup = new MFAPopup(NumberToVerify);
            mfaPopup.Disappearing += MfaPopup_Disappearing;
            await ShowPopupPageAsync(mfaPopup);
        }
        
        void SetChangeNumberStep() 
        {
            SendCodeStep.IsVisible = false;
            ChangeNumberStep.IsVisible = true;   
        }
        #endregion

        #region Events
        /// <summary>
        /// Android gets an action sheet whose actions call SetSelectedCountryCode directly; other
        /// platforms focus the hidden picker, whose selection comes back through
        /// CountryCodePicker_SelectedIndexChanged. Both paths end in SetSelectedCountryCode.
        /// </summary>
        void CountryCodeGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    var actionSheetConfig = new ActionSheetConfig()
                                           .SetCancel("Cancel", null, null)
                                           .Add(_countryCodes[0].CountryDisplayText, () => { SetSelectedCountryCode(_countryCodes[0]); }, null)
                                           .Add(_countryCodes[1].CountryDisplayText, () => { SetSelectedCountryCode(_countryCodes[1]); }, null)
                                           .Add(_countryCodes[2].CountryDisplayText, () => { SetSelectedCountryCode(_countryCodes[2]); }, null);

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
        /// Trims surrounding spaces before parsing. Invalid-number messages go to
        /// InvalidNumberLabel because newNumber is left false.
        /// </summary>
        async void SendCodeButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(PhoneNumberEntry.Text.Trim());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same flow as the first send button, but newNumber true routes invalid-number messages to
        /// InvalidNewNumberLabel for the change-number step.
        /// </summary>
        async void NewSendCodeButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(NewPhoneNumberEntry.Text.Trim(), true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs whenever the popup closes; a cancelled popup does nothing, so the page stays on its
        /// current step.
        /// </summary>
        async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if (sender is MFAPopup mfaPopup && !mfaPopup.IsCancelled)
                {
                    var smsCode = mfaPopup.MfaSmsCode;
                    // Success needs both the call to succeed and the returned value to report
                    // success; either failing shows the retry toast.
                    var confirmResult = await _myAccountApiService.ConfirmVerificationCodeAsync(smsCode);
                    if (confirmResult.Success && confirmResult.Value.Success)
                    {
                        // A first-time verification has no PhoneInfo yet, so one is created before
                        // the number and verified flag are stored.
                        if (UserData.PhoneInfo == null)
                            UserData.PhoneInfo = new ALRITRA.Core.Models.Calling.UserMobilePhoneInfo();
                        UserData.PhoneInfo.UserMobilePhone = NumberToVerify;
                        UserData.PhoneInfo.IsUserMobilePhoneVerified = true;
                
                        var toastConfig = new ToastConfig("Phone number updated and verified.")
                        {
                            Position = ToastPosition.Top,
                            Duration = TimeSpan.FromSeconds(3),
                            BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                            MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"),
                            Icon = "check.png"
                        };
                        UserDialogs.Instance.Toast(toastConfig);
                        // The popup is passed on as sender, not this page.
                        OnSuccessfulVerify?.Invoke(sender, e);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        var toastConfig = new ToastConfig("Unable to verify code. Please try again.")
                        {
                            Position = ToastPosition.Top,
                            Duration = TimeSpan.FromSeconds(3),
                            BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                            MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e")
                        };
                        UserDialogs.Instance.Toast(toastConfig);
                        // Sends the user back to entering a number, so a new code must be
                        // requested; the previous NumberToVerify is kept until the next successful
                        // send.
                        SetSendCodeStep();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, removes the number on the server, stores any reissued tokens,
        /// clears local phone and MFA state, and leaves the page. A failed removal stops before any
        /// local state changes.
        /// </summary>
        async void DeleteCurrentPhoneNumberButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (await UserDialogs.Instance.ConfirmAsync("Are you sure you wish to remove this number?", "Remove Number", "Yes", "Cancel"))
                {
                    #region Remove Phone Info
                    var removeMobilePhoneInfoRequest = new RemoveMobilePhoneInfoRequest()
                    {
                        UseBiometrics = AppSettings.BiometricsEnabled
                    };
                    var removeMobilePhoneInfo = await _myAccountApiService.RemoveMobilePhoneInfoAsync(removeMobilePhoneInfoRequest);
                    if(!removeMobilePhoneInfo.Success)
                    {
                        ShowErrorAlert("An error has occurred.", "Please try again later.");
                        return;
                    }
                    
                    //Update auth tokens 
                    if(!string.IsNullOrEmpty(removeMobilePhoneInfo.NewToken))
                    {
                        AppSettings.AuthToken = removeMobilePhoneInfo.NewToken;
                    }
                    if(!string.IsNullOrEmpty(removeMobilePhoneInfo.NewRefreshToken.Token))
                    {
                        AppSettings.RefreshToken = removeMobilePhoneInfo.NewRefreshToken.Token;
                    }
                    if(AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(removeMobilePhoneInfo.NewBiometricToken.Token))
                    {
                        AppSettings.BiometricToken = removeMobilePhoneInfo.NewBiometricToken.Token;
                    }

                    // Read before PhoneInfo is cleared below, since the decision about calls must
                    // survive that clearing.
                    var hadCallAllowed = UserData.PhoneInfo.AllowCallsFromMatchedUser;

                    //Clear data 
                    UserData.PhoneInfo = null;
                    // MFA state is cleared along with the number, so the MFA cookie and flag are
                    // reset too.
                    AppSettings.MfaCookie = string.Empty;
                    UserData.MfaEnabled = false;
                    // hadCallAllowed is a nullable bool; only an explicit true triggers the server
                    // update, while null or false skip it.
                    if(hadCallAllowed == true)
                    {
                        // The server update's result has no effect on the removal: the toast and
                        // navigation below run either way.
                        var updateCallAllowedResult = await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(false);
                        if(updateCallAllowedResult.Success && UserData.PhoneInfo != null)
                        {
                            UserData.PhoneInfo.AllowCallsFromMatchedUser = false;
                        }
                    }

                    var toastConfig = new ToastConfig("Phone Number Removed")
                    {
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(3),
                        BackgroundColor = (System.Drawing.Color)Color.FromHex("#d63927"),
                        MessageTextColor = System.Drawing.Color.White,
                        Icon = "v_cross_light.png"
                    };
                    UserDialogs.Instance.Toast(toastConfig);

                    // Leaves the page once removal is done; the success callback is not invoked on
                    // this path.
                    await Navigation.PopAsync();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Tries the text first with the selected country prefix, then as typed on its own, and
        /// sends a code for the first form that validates. For example with "+44" selected, "7911
        /// 123456" is parsed as "+447911 123456". If that is invalid, the raw text is parsed with
        /// no default region, which only succeeds when it carries its own "+" prefix; otherwise a
        /// NumberParseException lands in the catch below.
        /// </summary>
        async Task SendVerificationCodeAsync(string phoneNumber, bool newNumber = false)
        {
            try
            {
                // A null region means the string must begin with "+", which the country prefix
                // supplies.
                var parsedNumber = _phoneNumberUtil.Parse(SelectedCountryCode.Code + phoneNumber, null);

                if(!_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    // Covers users who typed a full international number, e.g. "+61…" while "+1"
                    // is selected, where prefixing would produce a doubled code.
                    parsedNumber = _phoneNumberUtil.Parse(phoneNumber, null);
                    if(!_phoneNumberUtil.IsValidNumber(parsedNumber))
                    {
                        //Invalid
                        if (newNumber)
                        {
                            InvalidNewNumberLabel.IsVisible = true;
                            InvalidNewNumberLabel.Text = "Please enter a valid phone number.";
                            return;
                        }

                        InvalidNumberLabel.IsVisible = true;
                        InvalidNumberLabel.Text = "Please enter a valid phone number.";
                        return;
                    }
                    else
                    {
                        #region Valid Number
                        // The two valid branches differ only in which parse succeeded; both build
                        // the request from the parsed country code and national number.
                        InvalidNumberLabel.IsVisible = false;

                        var request = new SendVerificationCodeRequest
                        {
                            PhoneNumber = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}"
                        };

                        var response = await _myAccountApiService.SendVerificationCodeAsync(request);
                        if (!response.Success)
                        {
                            // Error codes not listed here return without any alert.
                            switch (response.ErrorCode)
                            {
                                case SendVerificationCodeError.InvalidPhoneNumber:
                                case SendVerificationCodeError.UnknownError:
                                    await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
                                    break;
                                case SendVerificationCodeError.TooManyAttempts:
                                    await UserDialogs.Instance.AlertAsync("Too many attempts. Try again later or contact support for further assistance.");
                                    break;
                            }

                            return;
                        }

                        // Set only after the server accepted the request, so the popup never opens
                        // for a number whose code was not sent.
                        NumberToVerify = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}";
                        await SetVerifyCodeStep();
                        #endregion
                    }
                }
                else
                {
                    #region Valid Number
                    InvalidNumberLabel.IsVisible = false;

                    // Reached when the prefixed form validated on the first try.
                    var request = new SendVerificationCodeRequest
                    {
                        PhoneNumber = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}"
                    };

                    var response = await _myAccountApiService.SendVerificationCodeAsync(request);
                    if (!response.Success)
                    {
                        switch (response.ErrorCode)
                        {
                            case SendVerificationCodeError.InvalidPhoneNumber:
                            case SendVerificationCodeError.UnknownError:
                                await UserDialogs.Instance.AlertAsync("Could not send Verification Code, please check the phone number and try again.");
                                break;
                            case SendVerificationCodeError.TooManyAttempts:
                                await UserDialogs.Instance.AlertAsync("Too many attempts. Try again later or contact support for further assistance.");
                                break;
                        }

                        return;
                    }


                    NumberToVerify = $"+{parsedNumber.CountryCode}{parsedNumber.NationalNumber}";
                    await SetVerifyCodeStep();
                    #endregion
                }
            }
            catch (NumberParseException)
            {
                if (newNumber)
                {
                    InvalidNewNumberLabel.IsVisible = true;
                    InvalidNewNumberLabel.Text = "Please enter a valid phone number.";
                    return;
                }

                InvalidNumberLabel.IsVisible = true;
                InvalidNumberLabel.Text = "Please enter a valid phone number.";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A SelectedIndex of -1 means no selection and is ignored; any other index is cast back to
        /// the CountryCode it binds to.
        /// </summary>
        void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Picker countryPicker = (Picker)sender;
                var selectedIndex = countryPicker.SelectedIndex;
                if (selectedIndex != -1)
                {
                    SetSelectedCountryCode((CountryCode)countryPicker.ItemsSource[selectedIndex]);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Keeps SelectedCountryCode, both prefix labels and the formatter region in step. Text
        /// already typed is not reformatted until the next edit.
        /// </summary>
        void SetSelectedCountryCode(CountryCode selectedCountryCode) 
        {
            try
            {
                SelectedCountryCode = selectedCountryCode;
                CountryCodeDisplay.Text = SelectedCountryCode.Code;
                CountryCodeDisplayNew.Text = SelectedCountryCode.Code;
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Rebuilds the displayed text from its digits only: the formatter is cleared and every
        /// digit is fed again, and the last InputDigit result is the whole formatted number. Text
        /// with no digits becomes empty.
        /// </summary>
        void PhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Assigning Text below raises this handler again; events whose text did not change
                // return here.
                if(string.Equals(e.OldTextValue, e.NewTextValue))
                    return;

                string newFormattedNumber = string.Empty;
                // Clearing first matters because the formatter is stateful and shared with the
                // other entry; without it, digits would pile onto the previous input.
                _phoneNumberFormatter.Clear();

                foreach (var character in e.NewTextValue.Where(char.IsDigit))
                {
                    newFormattedNumber = _phoneNumberFormatter.InputDigit(character);
                }

                PhoneNumberEntry.Text = newFormattedNumber;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same reformatting as PhoneNumberEntry_TextChanged, applied to the change-number entry
        /// through the same shared formatter.
        /// </summary>
        void NewPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.Equals(e.OldTextValue, e.NewTextValue))
                    return;

                string newFormattedNumber = string.Empty;
                _phoneNumberFormatter.Clear();

                foreach (var character in e.NewTextValue.Where(char.IsDigit))
                {
                    newFormattedNumber = _phoneNumberFormatter.InputDigit(character);
                }

                NewPhoneNumberEntry.Text = newFormattedNumber;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion 
    }
}
