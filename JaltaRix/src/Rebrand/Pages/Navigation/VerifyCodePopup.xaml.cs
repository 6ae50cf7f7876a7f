/*
 * A six-box SMS code entry popup that serves three flows: entering a code during multi-factor
 * login, confirming a code to enable SMS multi-factor authentication, and confirming a
 * phone-number verification code. The constructor used decides the flow by setting
 * IsPerformingMfaLogin, IsPerformingSetupMfaCode or neither, and PerformVerification and the
 * resend handler branch on those flags in that order. Focus, text-changed and backspace handlers
 * move the cursor between the six single-character entries. The outcome is left in CodeIsValid,
 * IsCancelled and MfaSmsCode, and _hasCodeBeenSubmitted decides whether the popup disappearing
 * counts as a cancel.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using PhoneNumbers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Helpers;
using Device = Xamarin.Forms.Device;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace JaltaRix.Rebrand.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyCodePopup
    {
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Set once a code has been accepted and the inputs locked read-only; CodeField_Tapped uses
        /// it to unlock and clear the boxes before a new entry.
        /// </summary>
        private bool _verificationAttempted;
        /// <summary>
        /// Resolved from Startup.ServiceProvider in every constructor; every send and confirm call
        /// in this popup goes through it.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;
        private EnableMFAPage _enableMFAPage;
        private GeneralInfoPage _generalInfoPage;
        public bool ShouldUseBiometricLogin { get; set; }
        /// <summary>
        /// Number handed to the send-code methods when SendNewCodeButton is tapped; stays null when
        /// a constructor receives a null or empty number.
        /// </summary>
        public string PhoneNumberToVerify { get; set; }

        public int LoginLogId { get; set; }
        /// <summary>
        /// Holds the six-character code after it is accepted in the login or plain verification
        /// flow; the setup flow never sets it.
        /// </summary>
        public string MfaSmsCode { get; set; }

        /// <summary>
        /// Result of the latest PerformVerification; CloseAsync treats false as a cancellation.
        /// </summary>
        public bool CodeIsValid { get; set; }

        public LoginRequest LoginRequest { get; set; }
        /// <summary>
        /// Set true by the cancel button, by CloseAsync when no valid code was accepted, and by
        /// OnDisappearing when nothing was submitted; OnAppearing resets it to false.
        /// </summary>
        public bool IsCancelled { get; set; }
        /// <summary>
        /// PerformVerification and SendNewCodeButton_Clicked test the setup flag before the login
        /// flag, so if both were true the setup path would win; with neither set the plain
        /// verification path runs.
        /// </summary>
        public bool IsPerformingSetupMfaCode { get; set; }
        public bool IsPerformingMfaLogin { get; set; }

        /// <summary>
        /// Raised when Continue is tapped and lowered again whenever the code is rejected, so a
        /// later dismissal is counted as a cancel.
        /// </summary>
        private bool _hasCodeBeenSubmitted { get; set; }

        /// <summary>
        /// Multi-factor login flow: shows the message passed in, and hides and disables the resend
        /// button, matching SendNewCodeButton_Clicked, which sends nothing in this flow.
        /// </summary>
        public VerifyCodePopup(int loginLogId, LoginRequest request, string mfaMessage)
        {
            InitializeComponent();
            IsPerformingMfaLogin = true;
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            LoginRequest = request;
            LoginLogId = loginLogId;
            verifyHeader.Text = mfaMessage;
            PopupHeader.Text = "Multi-factor authentication";
            SendNewCodeButton.IsVisible = false;
            SendNewCodeButton.IsEnabled = false;
        }

        /// <summary>
        /// Plain verification flow: neither flag is set, so PerformVerification confirms with
        /// ValidateCodeEntry and resend uses SendVerificationCodeAsync.
        /// </summary>
        public VerifyCodePopup(string phoneNumber)
        {
            InitializeComponent();
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            // An empty number returns here, leaving PhoneNumberToVerify null and the header labels
            // as declared in the XAML.
            if (string.IsNullOrEmpty(phoneNumber))
                return;

            PhoneNumberToVerify = phoneNumber;
            var mfaRedactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            verifyHeader1.Text = AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = AppResources.MFAVerificationHeaderPartTwo;
        }

        /// <summary>
        /// Calling with a single string binds to the one-parameter constructor, not this one,
        /// because C# prefers the overload that needs no default-filled optional argument; isMFA
        /// picks between the setup and plain verification flows.
        /// </summary>
        public VerifyCodePopup(string phoneNumber, bool isMFA = false)
        {
            InitializeComponent();
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            if (string.IsNullOrEmpty(phoneNumber))
                return;

            // The flag is set only after the empty-number check, so an empty number leaves both
            // flow flags false and the plain verification path in use.
            IsPerformingSetupMfaCode = isMFA;
            PopupHeader.Text = "Enable multi-factor authentication";
            PhoneNumberToVerify = phoneNumber;
            var mfaRedactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            verifyHeader1.Text = AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = AppResources.MFAVerificationHeaderPartTwo;
            SendNewCodeButton.IsVisible = false;
            SendNewCodeButton.IsEnabled = false;
        }

        /// <summary>
        /// Setup flow started from EnableMFAPage; unlike the isMFA overload, the setup flag is set
        /// before the empty-number check, so the setup path is used even without a number, and the
        /// resend button is left as declared.
        /// </summary>
        public VerifyCodePopup(string phoneNumber, EnableMFAPage enableMfaPage)
        {
            InitializeComponent();
            SetUpInput();
            _enableMFAPage = enableMfaPage;
            IsPerformingSetupMfaCode = true;
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            if (string.IsNullOrEmpty(phoneNumber))
                return;

            PhoneNumberToVerify = phoneNumber;
            var mfaRedactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            PopupHeader.Text = "Enable multi-factor authentication";
            verifyHeader1.Text = AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = AppResources.MFAVerificationHeaderPartTwo;
            ContinueButton.Text = "Verify";
        }

        /// <summary>
        /// Same setup flow as the EnableMFAPage overload, but keeping a reference to the
        /// GeneralInfoPage instead.
        /// </summary>
        public VerifyCodePopup(string phoneNumber, GeneralInfoPage generalInfoPage)
        {
            InitializeComponent();
            SetUpInput();
            _generalInfoPage = generalInfoPage;
            IsPerformingSetupMfaCode = true;
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            if (string.IsNullOrEmpty(phoneNumber))
                return;

            PhoneNumberToVerify = phoneNumber;
            var mfaRedactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            PopupHeader.Text = "Enable multi-factor authentication";
            verifyHeader1.Text = AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = AppResources.MFAVerificationHeaderPartTwo;
            ContinueButton.Text = "Verify";
        }

        /// <summary>
        /// Resets IsCancelled so a popup shown again starts uncancelled, then puts focus in the
        /// first box; any exception is reported in the background and swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsCancelled = false;
                FirstCodeEntry.Focus();
                // On Android focus goes to the second box and back; the round trip runs
                // SecondCodeEntry_Focused, which, while both boxes are empty, sends focus straight
                // back to the first box.
                if (Device.RuntimePlatform == Device.Android)
                {
                    SecondCodeEntry.Focus();
                    FirstCodeEntry.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Any dismissal before Continue has been tapped, or after a rejected code, is recorded as
        /// a cancel.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (!_hasCodeBeenSubmitted)
                IsCancelled = true;
            base.OnDisappearing();
        }

        /// <summary>
        /// On iOS the six entries take touches directly; on Android they are made input-transparent
        /// so taps pass through to the elements beneath, and the first frame gets focus. On other
        /// platforms the inputs are left as declared.
        /// </summary>
        private void SetUpInput()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                {
                    FirstCodeEntry.InputTransparent = false;
                    SecondCodeEntry.InputTransparent = false;
                    ThirdCodeEntry.InputTransparent = false;
                    FourthCodeEntry.InputTransparent = false;
                    FifthCodeEntry.InputTransparent = false;
                    SixthCodeEntry.InputTransparent = false;
                    break;
                }
                case Device.Android:
                {
                    FirstCodeEntry.InputTransparent = true;
                    SecondCodeEntry.InputTransparent = true;
                    ThirdCodeEntry.InputTransparent = true;
                    FourthCodeEntry.InputTransparent = true;
                    FifthCodeEntry.InputTransparent = true;
                    SixthCodeEntry.InputTransparent = true;
                    FirstCodeFrame.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// Requests the SMS used to enable multi-factor authentication. Failures show an alert for
        /// the three handled error codes and return without a toast; any other error code returns
        /// silently. Exceptions are reported and swallowed, so callers never see a failure.
        /// </summary>
        private async Task SendMfaVerificationCodeAsync(string phoneNumber)
        {
            try
            {
                var enableMfaSmsRequest = new EnableMfaSmsRequest
                {
                    PhoneNumber = phoneNumber
                };

                var enableMfaSmsRequestResult = await _myAccountApiService.EnableMfaSmsAsync(enableMfaSmsRequest);
                if (!enableMfaSmsRequestResult.Success)
                {
                    switch (enableMfaSmsRequestResult.ErrorCode)
                    {
                        case EnableMfaSmsError.Other:
                            ShowErrorAlert("An error has occurred",
                                "Please try again or contact support if the issue persists");
                            break;

                        case EnableMfaSmsError.ServerError:
                            ShowErrorAlert("An error has occurred",
                                "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.LimitReached:
                            ShowErrorAlert("Too many attempts.",
                                "Try again later or contact support for further assistance.");
                            break;
                    }

                    return;
                }

                await ToastBar.ShowAsync("Verification Code sent");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Requests a phone verification SMS; failures show an inline error instead of an alert,
        /// and only success clears the boxes and status.
        /// </summary>
        private async Task SendVerificationCodeAsync(string phoneNumber, bool codeResent = false)
        {
            try
            {
                var verificationCodeRequest = new SendVerificationCodeRequest
                {
                    PhoneNumber = phoneNumber
                };

                var verificationResult = await _myAccountApiService.SendVerificationCodeAsync(verificationCodeRequest);
                if (!verificationResult.Success)
                {
                    switch (verificationResult.ErrorCode)
                    {
                        case SendVerificationCodeError.Other:
                            SetErrorState(true, "Could not send Verification Code, please check the phone number and try again.");
                            break;

                        case SendVerificationCodeError.InvalidFormat:
                            SetErrorState(true,
                                "Could not send Verification Code, please check the phone number and try again.");
                            break;

                        // Besides the message, both Continue and resend are disabled, so no
                        // further attempt can be made from this popup until it is reopened.
                        case SendVerificationCodeError.MaximumAttemptsReached:
                            SetErrorState(true,
                                "You have reached the maximum number of verification attempts within 24 hours for this phone number. If you need assistance, please contact support.");
                            ContinueButton.IsEnabled = false;
                            SendNewCodeButton.IsEnabled = false;
                            break;
                    }

                    return;
                }

                // codeResent only picks the toast text; a resend names the number, for example
                // "Verification code sent to" followed by PhoneNumberToVerify.
                if (codeResent)
                    await ToastBar.ShowAsync($"Verification code sent to {phoneNumber}");
                else await ToastBar.ShowAsync("Verification Code sent");

                ResetCodeEntryInputs();
                HideVerificationSuccessStatus();
                SetErrorState(false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clears all six boxes on the main thread and disables Continue, since only
        /// FirstCodeEntry_TextChanged enables it again once the first box is refilled.
        /// </summary>
        private void ResetCodeEntryInputs()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FirstCodeEntry.Text = "";
                    SecondCodeEntry.Text = "";
                    ThirdCodeEntry.Text = "";
                    FourthCodeEntry.Text = "";
                    FifthCodeEntry.Text = "";
                    SixthCodeEntry.Text = "";
                    ContinueButton.IsEnabled = false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Hides the error label, the checking spinner and the status indicator; the spinner change
        /// is posted to the main thread again from inside this already-posted action.
        /// </summary>
        private void HideVerificationSuccessStatus()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    VerificationCodeErrorLabel.IsVisible = false;
                    ShowCheckingStatusIndicator(false);
                    StatusIndicator.IsVisible = false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Focuses the first box only if it is not already focused; the Focused handlers then move
        /// the cursor on to the first empty box.
        /// </summary>
        private void FocusVerificationCodeEntry()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!FirstCodeEntry.IsFocused) FirstCodeEntry.Focus();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows and starts the checking spinner together, or hides and stops it, always on the
        /// main thread.
        /// </summary>
        private void ShowCheckingStatusIndicator(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckingCodeIndicator.IsVisible = value;
                    CheckingCodeIndicator.IsRunning = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Locks or unlocks all six boxes at once; PerformVerification locks them after accepting a
        /// code and CodeField_Tapped unlocks them.
        /// </summary>
        private void SetCodeInputReadOnly(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FirstCodeEntry.IsReadOnly = value;
                    SecondCodeEntry.IsReadOnly = value;
                    ThirdCodeEntry.IsReadOnly = value;
                    FourthCodeEntry.IsReadOnly = value;
                    FifthCodeEntry.IsReadOnly = value;
                    SixthCodeEntry.IsReadOnly = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike the other UI helpers this runs on the calling thread. With no message it falls
        /// back to a default text, so SetErrorState(true) shows "Please enter a valid verification
        /// code", while SetErrorState(false) clears the text and hides the label.
        /// </summary>
        private void SetErrorState(bool displayErrorState, string errorMessage = "")
        {
            lblErrorMessage.IsVisible = displayErrorState;
            lblErrorMessage.Text = displayErrorState
                ? (string.IsNullOrEmpty(errorMessage) ? "Please enter a valid verification code" : errorMessage)
                : string.Empty;

            // Border colours come from application resources: the red resource when showing an
            // error, the normal input border colour otherwise, applied to all six frames.
            Application.Current.Resources.TryGetValue("MFAPopupInputBorderColor", out var normalBorderColor);
            Application.Current.Resources.TryGetValue("SecondaryRed", out var redColor);
            var color = displayErrorState ? redColor : normalBorderColor;
            FirstCodeFrame.BorderColor = (Color)color;
            SecondCodeFrame.BorderColor = (Color)color;
            ThirdCodeFrame.BorderColor = (Color)color;
            FourthCodeFrame.BorderColor = (Color)color;
            FifthCodeFrame.BorderColor = (Color)color;
            SixthCodeFrame.BorderColor = (Color)color;
        }

        /// <summary>
        /// Marks the popup cancelled before popping it, so OnDisappearing and the flag agree even
        /// though no code was submitted.
        /// </summary>
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                IsCancelled = true;
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Events

        private void PopupPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform != Device.iOS)
                    return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The submitted flag is raised before verification runs, so the popup closing during the
        /// awaited checks is not counted as a cancel; PerformVerification lowers it again on
        /// rejection.
        /// </summary>
        private void ContinueButton_Clicked(object sender, EventArgs e)
        {
            _hasCodeBeenSubmitted = true;
            PerformVerification();
        }

        /// <summary>
        /// Continue follows only the first box: it is enabled when that box goes from empty to
        /// non-empty, and any change to an already-filled first box, including clearing it,
        /// disables it. PerformVerification still checks the full six characters. Example: typing 4
        /// into an empty first box enables Continue and moves focus to the second box.
        /// </summary>
        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
            {
                ContinueButton.IsEnabled = false;
                return;
            }

            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ContinueButton.IsEnabled = false;
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                ContinueButton.IsEnabled = true;
                SecondCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Each later box moves focus forward only when it goes from empty to non-empty; replacing
        /// or clearing a character leaves focus where it is.
        /// </summary>
        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
                return;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            if (e.NewTextValue.Length >= 1) ThirdCodeEntry.Focus();
        }

        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
                return;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            if (e.NewTextValue.Length >= 1) FourthCodeEntry.Focus();
        }

        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
                return;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            if (e.NewTextValue.Length >= 1) FifthCodeEntry.Focus();
        }

        private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
                return;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            if (e.NewTextValue.Length >= 1) SixthCodeEntry.Focus();
        }

        /// <summary>
        /// Last box: once filled it releases focus instead of moving on, as there is no seventh
        /// box.
        /// </summary>
        private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue))
                return;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            if (e.NewTextValue.Length >= 1) SixthCodeEntry.Unfocus();
        }

        /// <summary>
        /// The Focused handlers steer focus to the first empty box: a filled box pushes focus
        /// forward, and an empty box whose predecessor is also empty pulls it back. Example: with
        /// only the first box filled, tapping the fourth box sends focus to the third, then to the
        /// second, which stays because the first is filled.
        /// </summary>
        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FirstCodeEntry.Text)) SecondCodeEntry.Focus();
        }

        private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                ThirdCodeEntry.Focus();
                return;
            }

            if (string.IsNullOrEmpty(FirstCodeEntry.Text))
                FirstCodeEntry.Focus();
        }

        private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                FourthCodeEntry.Focus();
                return;
            }

            if (string.IsNullOrEmpty(SecondCodeEntry.Text))
                SecondCodeEntry.Focus();
        }

        private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                FifthCodeEntry.Focus();
                return;
            }

            if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
                ThirdCodeEntry.Focus();
        }

        private void FifthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FifthCodeEntry.Text))
            {
                SixthCodeEntry.Focus();
                return;
            }

            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
                FourthCodeEntry.Focus();
        }

        /// <summary>
        /// A filled last box is cleared on focus instead of pushing forward; clearing fires
        /// SixthCodeEntry_TextChanged, which returns at once because the old text was non-empty.
        /// </summary>
        private void SixthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(SixthCodeEntry.Text))
            {
                SixthCodeEntry.Text = "";
                return;
            }

            if (string.IsNullOrEmpty(FifthCodeEntry.Text))
                FifthCodeEntry.Focus();
        }

        /// <summary>
        /// Backspace on an empty box clears the previous one; on a filled box it clears the current
        /// one. Traced through the Focused handlers: in the first case focus stays on the cleared
        /// first box, in the second FirstCodeEntry_Focused sees a filled first box and sends focus
        /// back to the now-empty second box.
        /// </summary>
        private void SecondCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                FirstCodeEntry.Text = "";
                FirstCodeEntry.Focus();
            }
            else
            {
                SecondCodeEntry.Text = "";
                FirstCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Same pattern one box later. Clearing the third box and focusing the second bounces
        /// through SecondCodeEntry_Focused (second filled) back to the third, now empty; if the
        /// third was already empty, the second is cleared and keeps focus while the first is
        /// filled.
        /// </summary>
        private void ThirdCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                SecondCodeEntry.Text = "";
                SecondCodeEntry.Focus();
            }
            else
            {
                ThirdCodeEntry.Text = "";
                SecondCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Same pattern for the fourth box: the current box is cleared if filled, otherwise the
        /// third is cleared, and the Focused chain settles on the first empty box.
        /// </summary>
        private void FourthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                ThirdCodeEntry.Text = "";
                ThirdCodeEntry.Focus();
            }
            else
            {
                FourthCodeEntry.Text = "";
                ThirdCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Same pattern for the fifth box, clearing either the fifth or, when it is already empty,
        /// the fourth.
        /// </summary>
        private void FifthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FifthCodeEntry.Text))
            {
                FourthCodeEntry.Text = "";
                FourthCodeEntry.Focus();
            }
            else
            {
                FifthCodeEntry.Text = "";
                FourthCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Acts only when the last box is already empty, clearing the fifth box and focusing it;
        /// with a character present it returns without changing anything.
        /// </summary>
        private void SixthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(SixthCodeEntry.Text))
                return;
            FifthCodeEntry.Text = "";
            FifthCodeEntry.Focus();
        }

        /// <summary>
        /// Joins the six boxes, where a null Text appends nothing, trims the result and requires at
        /// least six characters. Example: five filled boxes give a length of 5, so the default
        /// error is shown and nothing is sent.
        /// </summary>
        private async void PerformVerification()
        {
            var codeBuilder = new StringBuilder();
            codeBuilder.Append(FirstCodeEntry.Text);
            codeBuilder.Append(SecondCodeEntry.Text);
            codeBuilder.Append(ThirdCodeEntry.Text);
            codeBuilder.Append(FourthCodeEntry.Text);
            codeBuilder.Append(FifthCodeEntry.Text);
            codeBuilder.Append(SixthCodeEntry.Text);

            var inviteCode = codeBuilder.ToString().Trim();
            if (string.IsNullOrEmpty(inviteCode) || inviteCode.Length < 6)
            {
                SetErrorState(true);
                return;
            }

            // Setup codes are confirmed with the server, login codes are accepted locally without
            // any call, and plain verification codes go to ValidateCodeEntry.
            if (IsPerformingSetupMfaCode)
                CodeIsValid = await ValidateMfaCodeEntry(inviteCode);
            else if(IsPerformingMfaLogin)
            {
                CodeIsValid = true;
                _hasCodeBeenSubmitted = true;
            }
            else CodeIsValid = await ValidateCodeEntry(inviteCode);

            // A rejected code shows the incorrect-code text and lowers the submitted flag; in the
            // setup flow ValidateMfaCodeEntry has usually already shown a toast as well.
            if (!CodeIsValid)
            {
                SetErrorState(true, AppResources.MFAVerificationIncorrectCodeText);
                _hasCodeBeenSubmitted = false;
            }
            else
            {
                // The setup flow closes at once because ValidateMfaCodeEntry has already stored
                // the new tokens; the other two flows store the code in MfaSmsCode, show the
                // spinner and lock the inputs before closing.
                if (IsPerformingSetupMfaCode)
                {
                    await CloseAsync();
                }
                else if (IsPerformingMfaLogin)
                {
                    SetErrorState(false);

                    MfaSmsCode = inviteCode;
                    ShowCheckingStatusIndicator(true);
                    SetCodeInputReadOnly(true);
                    _verificationAttempted = true;
                    
                    await CloseAsync();
                }
                else
                {
                    SetErrorState(false);

                    MfaSmsCode = inviteCode;
                    ShowCheckingStatusIndicator(true);
                    SetCodeInputReadOnly(true);
                    _verificationAttempted = true;
                    await CloseAsync();
                }
            }
        }

        /// <summary>
        /// Confirms the setup code, sending the current biometrics setting with it. On success it
        /// marks MFA enabled and stores the new auth token, replacing the refresh token only when a
        /// non-empty one comes back, and the biometric token only when biometrics are enabled and
        /// one is returned. An exception returns false without a toast.
        /// </summary>
        private async Task<bool> ValidateMfaCodeEntry(string code)
        {
            var isSuccessful = false;
            try
            {
                var request = new ConfirmEnableMfaSmsRequestV3
                {
                    Code = code,
                    UseBiometrics = AppSettings.BiometricsEnabled
                };

                var result = await _myAccountApiService.ConfirmEnableMfaSmsAsync(request);

                isSuccessful = result.Success;
                if(result.Success)
                {
                    UserData.MfaEnabled = true;
                    AppSettings.AuthToken = result.NewToken;
                    if (!string.IsNullOrEmpty(result.NewRefreshToken.Token))
                        AppSettings.RefreshToken = result.NewRefreshToken.Token;
                    if (AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(result.NewBiometricToken.Token))
                        AppSettings.BiometricToken = result.NewBiometricToken.Token;
                }
                else if(result.ErrorCode == ConfirmEnableMfaSmsError.IncorrectCode)
                {
                    await ToastBar.ShowAsync("Incorrect Code", isWarning: true);
                    _hasCodeBeenSubmitted = false;
                }
                else if (result.ErrorCode == ConfirmEnableMfaSmsError.CodeExpired)
                {  
                    await ToastBar.ShowAsync("Verification Code Expired", isWarning: true);
                    _hasCodeBeenSubmitted = false;
                }
                else
                {
                    await ToastBar.ShowAsync("An error has occurred", isWarning: true);
                    _hasCodeBeenSubmitted = false;
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return isSuccessful;
        }

        /// <summary>
        /// Both the API call and the inner result value must report success; any exception is
        /// reported and counts as an invalid code.
        /// </summary>
        private async Task<bool> ValidateCodeEntry(string code)
        {
            try
            {
                var result = await _myAccountApiService.ConfirmVerificationCodeAsync(code);
                return result.Success && result.Value.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// After an accepted code has locked the boxes, a tap unlocks and clears them; every tap
        /// hides the status and focuses the first box, from which the Focused handlers move on to
        /// the first empty box.
        /// </summary>
        private void CodeField_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (_verificationAttempted)
                {
                    SetCodeInputReadOnly(false);
                    ResetCodeEntryInputs();
                }

                HideVerificationSuccessStatus();
                FocusVerificationCodeEntry();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Closing without an accepted code marks the popup cancelled, so IsCancelled is true for
        /// every close except one after a valid code.
        /// </summary>
        private async Task CloseAsync()
        {
            if (!CodeIsValid)
                IsCancelled = true;

            await ClosePopup();
        }

        /// <summary>
        /// Resend follows the same flag order as PerformVerification; the login flow sends nothing,
        /// and the plain flow passes codeResent so the toast names the number.
        /// </summary>
        private async void SendNewCodeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (IsPerformingSetupMfaCode)
                    await SendMfaVerificationCodeAsync(PhoneNumberToVerify);
                else if(IsPerformingMfaLogin)
                    return;
                else await SendVerificationCodeAsync(PhoneNumberToVerify, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Closing from the header goes through CloseAsync, so unless a code was accepted the popup
        /// is marked cancelled.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await CloseAsync();
        }
        
        /// <summary>
        /// Opens a fixed support page in the external browser rather than inside the app.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://support.helpcenter.example/", BrowserLaunchMode.External);
        }
        
        #endregion
    }
}
