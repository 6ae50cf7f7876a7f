/*
 * Collects a four-character verification code typed into four single-character entries and passes
 * it on when Continue is pressed. The constructor used decides how the code is checked. The email
 * sign-up constructor resolves the sign-up API service, so PerformVerification sends the code and
 * the pending-signup guid to the server and reports success to the VerifyEmailPage that opened the
 * popup. Every other constructor leaves that service null, so any four-character code is accepted
 * and stored in MfaSmsCode. Focus, text-changed and backspace handlers move the cursor forward as
 * characters arrive and backward on delete, and the outcome stays on the public CodeIsValid,
 * MfaSmsCode and IsCancelled properties after the popup closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using PhoneNumbers;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.DTOs;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using ALRITRA.Core.Helpers;
using Device = Xamarin.Forms.Device;
using ALRITRA.Core.DTOs.Signup.Requests;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;


namespace JaltaRix.Rebrand.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailCodePopup :
        BaseBCPopupPage
    {
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Set once a code has passed PerformVerification and the entries have been locked.
        /// CodeField_Tapped uses it to unlock and clear them, and nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _verificationAttempted = false;

        /// <summary>
        /// Resolved by every constructor; SendVerificationCodeAsync uses it to request a fresh
        /// code.
        /// </summary>
        private readonly JaltaRix.Services.Api.MyAccountApiService _myAccountApiService;

        public bool ShouldUseBiometricLogin { get; set; }
        /// <summary>
        /// Resolved only by the email sign-up constructor. When it is null, ValidateCodeEntry skips
        /// the server check and accepts the code.
        /// </summary>
        private readonly JaltaRix.Services.Api.SignUpApiService _signUpApiService;
        /// <summary>
        /// The page that opened the popup during email sign-up, which receives the verified guid
        /// and code. It is null for every other constructor.
        /// </summary>
        private VerifyEmailPage _parentPage;
        /// <summary>
        /// Identifies the pending sign-up sent with the code in VerifyPendingSignupRequest. It
        /// stays null outside email sign-up.
        /// </summary>
        private string PendingSignupShortGuid { get; set; }
        /// <summary>
        /// The number the send-new-code button sends to. Only the phone constructors set it, and
        /// only when they are given a non-empty number.
        /// </summary>
        public string PhoneNumberToVerify { get; set; }

        public int LoginLogId { get; set; }

        /// <summary>
        /// Holds the joined four characters after a passing check. On the sign-in and multi-factor
        /// paths this popup does no server check, so the caller can verify this value itself.
        /// </summary>
        public string MfaSmsCode { get; set; }

        /// <summary>
        /// Result of the last ValidateCodeEntry call. It is also false after a network or API
        /// exception, because ValidateCodeEntry catches the exception and returns false.
        /// </summary>
        public bool CodeIsValid { get; set; }

        /// <summary>
        /// True only after a close through the cancel button. OnAppearing resets it each time the
        /// popup is shown.
        /// </summary>
        public bool IsCancelled { get; set; }

        /// <summary>
        /// The EnableMFAPage and GeneralInfoPage constructors set it to true even for an empty
        /// number. The bool constructor sets it only when a number is given.
        /// </summary>
        public bool IsMFA { get; set; }

        /// <summary>
        /// Stored together with LoginLogId by the sign-in constructor.
        /// </summary>
        public JaltaRix.Managers.LoginRequest LoginRequest { get; set; }

        private EnableMFAPage _enableMFAPage;
        private GeneralInfoPage _generalInfoPage;


        /// <summary>
        /// Email sign-up path. This is the only constructor that resolves the sign-up service and
        /// sets the guid and the parent page, so only codes entered here are checked by the server.
        /// The help-center link is also wired here alone. InitializeComponent must run before
        /// SetUpInput, because SetUpInput touches controls created from the XAML.
        /// </summary>
        public VerifyEmailCodePopup(string shortGuid, string emailAddress, VerifyEmailPage stepOnePage)
        {
            InitializeComponent();
            SetUpInput();
            _signUpApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.SignUpApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            this.PendingSignupShortGuid = shortGuid;
            this._parentPage = stepOnePage;
            verifyHeaderEmail.Text = emailAddress;
            var labelTapGestureRecognizer = new TapGestureRecognizer();
            labelTapGestureRecognizer.Tapped += HelpCenterEvent_Tapped;
            verifyHeaderHelpCenter.GestureRecognizers.Add(labelTapGestureRecognizer);
            LabelEmailHeader.IsVisible = true;
        }

        /// <summary>
        /// Sign-in multi-factor path. It shows the server-supplied mfaMessage as the header and
        /// keeps the login id and request for the caller. No sign-up service is resolved, so any
        /// four-character code passes PerformVerification.
        /// </summary>
        public VerifyEmailCodePopup(int loginLogId, JaltaRix.Managers.LoginRequest request, string mfaMessage)
        {
            InitializeComponent();
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            LoginRequest = request;
            LoginLogId = loginLogId;
            verifyHeader.Text = mfaMessage;
            verifyHeader.IsVisible = true;
        }

        /// <summary>
        /// Phone verification path. A null or empty number returns early, which leaves the header
        /// hidden and PhoneNumberToVerify null. A call with a single string binds to this
        /// constructor rather than the next one, because C# prefers the overload that needs no
        /// default argument.
        /// </summary>
        public VerifyEmailCodePopup(string phoneNumber)
        {
            InitializeComponent();
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }

            PhoneNumberToVerify = phoneNumber;
            var redactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);

            verifyHeader1.Text = Resx.AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = Resx.AppResources.MFAVerificationHeaderPartTwo;
            verifyHeader.IsVisible = true;
        }

        /// <summary>
        /// Reached only when the bool is passed explicitly. It sets IsMFA from that value and
        /// switches the popup title to the enable-MFA wording. An empty number returns before IsMFA
        /// is set.
        /// </summary>
        public VerifyEmailCodePopup(string phoneNumber, bool isMFA = false)
        {
            InitializeComponent();
            SetUpInput();
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }
            IsMFA = isMFA;
            PopupHeader.Text = "Enable multi-factor authentication";
            PhoneNumberToVerify = phoneNumber;
            var redactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);

            verifyHeader1.Text = Resx.AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = Resx.AppResources.MFAVerificationHeaderPartTwo;
            verifyHeader.IsVisible = true;
        }

        /// <summary>
        /// Same header setup as the phone constructor, plus the enable-MFA title and a Verify label
        /// on the Continue button. IsMFA is set before the empty-number check, so it stays true
        /// even when the header is left hidden.
        /// </summary>
        public VerifyEmailCodePopup(string phoneNumber, EnableMFAPage enableMfaPage)
        {
            InitializeComponent();
            SetUpInput();
            _enableMFAPage = enableMfaPage;
            IsMFA = true;
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }

            PhoneNumberToVerify = phoneNumber;
            var redactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            PopupHeader.Text = "Enable multi-factor authentication";
            verifyHeader1.Text = Resx.AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = Resx.AppResources.MFAVerificationHeaderPartTwo;
            ContinueButton.Text = "Verify";
            verifyHeader.IsVisible = true;
        }

        /// <summary>
        /// Matches the EnableMFAPage constructor, except that it keeps a GeneralInfoPage instead.
        /// </summary>
        public VerifyEmailCodePopup(string phoneNumber, GeneralInfoPage generalInfoPage)
        {
            InitializeComponent();
            SetUpInput();
            _generalInfoPage = generalInfoPage;
            IsMFA = true;
            _myAccountApiService = Startup.ServiceProvider.GetService<JaltaRix.Services.Api.MyAccountApiService>();
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }

            PhoneNumberToVerify = phoneNumber;
            var redactedNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            PopupHeader.Text = "Enable multi-factor authentication";
            verifyHeader1.Text = Resx.AppResources.MFAVerificationHeaderPartOne;
            verifyHeaderNumber.Text = phoneNumber;
            verifyHeader2.Text = Resx.AppResources.MFAVerificationHeaderPartTwo;
            ContinueButton.Text = "Verify";
            verifyHeader.IsVisible = true;
        }

        /// <summary>
        /// Runs each time the popup is shown: it clears IsCancelled and puts focus in the first
        /// entry. On Android focus also passes through the second entry, and while both entries are
        /// empty SecondCodeEntry_Focused sends it straight back to the first. Exceptions are
        /// reported to Raygun instead of thrown, so a failed focus call does not stop the popup
        /// from appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.IsCancelled = false;
                this.FirstCodeEntry.Focus();
                if (Device.RuntimePlatform == "Android")
                {
                    this.SecondCodeEntry.Focus();
                    this.FirstCodeEntry.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On Android the entries are made input-transparent, so touches reach the views beneath
        /// them, such as the code frames, and the first frame gets focus. On iOS the entries take
        /// touches themselves. Any other platform keeps whatever the XAML set.
        /// </summary>
        private void SetUpInput()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    {
                        FirstCodeEntry.InputTransparent = true;
                        SecondCodeEntry.InputTransparent = true;
                        ThirdCodeEntry.InputTransparent = true;
                        FourthCodeEntry.InputTransparent = true;
                        FirstCodeFrame.Focus();
                        break;
                    }

                case Device.iOS:
                    {
                        FirstCodeEntry.InputTransparent = false;
                        SecondCodeEntry.InputTransparent = false;
                        ThirdCodeEntry.InputTransparent = false;
                        FourthCodeEntry.InputTransparent = false;
                        break;
                    }
            }
        }

        private async void SendMfaVerificationCodeAsync(string phoneNumber)
        {
            try
            {
                var enableMfaSmsRequest = new EnableMfaSmsRequest()
                {
                    PhoneNumber = phoneNumber
                };

                var response = await _myAccountApiService.EnableMfaSmsAsync(enableMfaSmsRequest);
                if (!response.Success)
                {
                    switch (response.ErrorCode)
                    {
                        case EnableMfaSmsError.VerificationCodeExists:
                        case EnableMfaSmsError.LogAttemptFailure:
                            ShowErrorAlert("An error has occurred",
                                "Please try again or contact support if the issue persists");
                            break;

                        case EnableMfaSmsError.MaxNumberAttemptsReached:
                            ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                            break;
                    }
                    return;
                }

                await ToastBar.ShowAsync("Verification Code sent", 3000, false, true);
                return;

            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Asks the account API to send a code to phoneNumber. On a failed response it shows a
        /// message in the error label and returns, leaving the typed characters in place. Reaching
        /// the attempt limit also disables Continue, and an error code outside the three listed
        /// shows nothing. On success it shows a toast that names the number when codeResent is
        /// true, then clears the entries, hides the status views and removes the error state.
        /// Exceptions are reported and swallowed, so they do not reach the caller.
        /// </summary>
        private async Task SendVerificationCodeAsync(string phoneNumber, bool codeResent = false)
        {
            try
            {
                var sendVerificationCodeRequest = new SendVerificationCodeRequest()
                {
                    PhoneNumber = phoneNumber
                };

                var response = await _myAccountApiService.SendVerificationCodeAsync(sendVerificationCodeRequest);
                if (!response.Success)
                {
                    switch (response.ErrorCode)
                    {
                        case SendVerificationCodeError.NotValidPhoneNumber:
                            SetErrorState(true, "Could not send Verification Code, please check the phone number and try again.");
                            break;

                        case SendVerificationCodeError.MaximumNumberAttemptsReached:
                            SetErrorState(true, "You have reached the maximum number of verification attempts within 24 hours for this phone number. If you need assistance, please contact support.");
                            ContinueButton.IsEnabled = false;
                            break;

                        case SendVerificationCodeError.RepositoryFailure:
                            SetErrorState(true, "Could not send Verification Code, please check the phone number and try again.");
                            break;
                    }
                    return;
                }
                
                if(codeResent)
                    await ToastBar.ShowAsync($"Verification code sent to {phoneNumber}", 3000, false, true);
                else
                    await ToastBar.ShowAsync("Verification Code sent", 3000, false, true);

                ResetCodeEntryInputs();
                HideVerificationSuccessStatus();
                SetErrorState(false);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            return;
        }

        /// <summary>
        /// The work is queued on the main thread, so the entries are cleared after this method
        /// returns rather than during it. Clearing the first entry fires
        /// FirstCodeEntry_TextChanged, whose else branch also disables Continue.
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
                    ContinueButton.IsEnabled = false;
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Hides VerificationCodeErrorLabel, the checking indicator and StatusIndicator, but leaves
        /// lblErrorMessage alone; only SetErrorState changes that label.
        /// ShowCheckingStatusIndicator queues its own main-thread work, so the indicator hides one
        /// dispatch later.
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
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Once the first entry gains focus, FirstCodeEntry_Focused forwards focus along the filled
        /// entries. The cursor therefore lands on the first empty entry, or on the fourth when all
        /// four are filled.
        /// </summary>
        private void FocusVerificationCodeEntry()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!FirstCodeEntry.IsFocused)
                    {
                        FirstCodeEntry.Focus();
                    }
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Sets visibility and animation together, so the checking spinner is either shown and
        /// running or hidden and stopped.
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
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Locks or unlocks all four entries together. PerformVerification locks them after a
        /// passing check, and CodeField_Tapped unlocks them.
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
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Turns the error display on or off for the label and all four frame borders. With
        /// displayErrorState true and no message, the label reads "Please enter a valid
        /// verification code". With false, the label is hidden and its text emptied whatever
        /// message is passed. The border colour comes from the SecondaryRed resource in the error
        /// state and from MFAPopupInputBorderColor otherwise. Unlike the other helpers it does not
        /// dispatch to the main thread, so it has to be called from the UI thread.
        /// </summary>
        private void SetErrorState(bool displayErrorState, string errorMessage = "")
        {
            lblErrorMessage.IsVisible = displayErrorState;
            lblErrorMessage.Text = displayErrorState ? (string.IsNullOrEmpty(errorMessage) ? "Please enter a valid verification code" : errorMessage) : string.Empty;
            Application.Current.Resources.TryGetValue("MFAPopupInputBorderColor", out var mfaBorderColor);
            Application.Current.Resources.TryGetValue("SecondaryRed", out var secondaryRed);
            var errorColor = displayErrorState ? secondaryRed : mfaBorderColor;

            FirstCodeFrame.BorderColor = (Color)errorColor;
            SecondCodeFrame.BorderColor = (Color)errorColor;
            ThirdCodeFrame.BorderColor = (Color)errorColor;
            FourthCodeFrame.BorderColor = (Color)errorColor;
        }

        /// <summary>
        /// Sets IsCancelled before popping, so the flag is already true when the caller sees the
        /// popup close. Closing through the header in PopupHeader_OnCloseTapped leaves it false.
        /// </summary>
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                IsCancelled = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PopupPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform != "iOS")
                    return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// PerformVerification is async void, so this handler returns before the check finishes.
        /// </summary>
        private void ContinueButton_Clicked(object sender, EventArgs e)
        {
            PerformVerification();
        }

        /// <summary>
        /// Closes the popup before pushing ContactUsPage. Only the email sign-up constructor
        /// attaches this handler to the help-center label.
        /// </summary>
        private async void HelpCenterEvent_Tapped(object sender, EventArgs e)
        {
            await ClosePopup();
            await this.PushSubPageAsync(new ContactUsPage(), false);
        }

        #region Entry Handling
        /// <summary>
        /// Only this entry controls Continue. Filling it from empty enables the button and clearing
        /// it disables it, so Continue can be enabled while later entries are still empty; the
        /// length check in PerformVerification catches that case.
        /// </summary>
        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only react when the entry was empty before and now holds a value.
            // This is to avoid issues when typing with the default keyboard in iOS trigging the NewText to be added twice.
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue))
            {
                if (e.NewTextValue.Length >= 1)
                {
                    // Valid NewText value in this entry
                    ContinueButton.IsEnabled = true;
                    this.SecondCodeEntry.Focus();
                }
            }
            else
            {
                // Empty or replaced value in this entry
                ContinueButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// Moves focus to the third entry when this one goes from empty to filled. Replacing or
        /// clearing its text changes neither focus nor Continue.
        /// </summary>
        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Check if the OldText value is not empty and do nothing if else.
            // This is to avoid issues when typing with the default keyboard in iOS trigging the NewText to be added twice.
            if (string.IsNullOrEmpty(e.OldTextValue))
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (e.NewTextValue.Length >= 1)
                    {
                        // Valid NewText value in this entry
                        this.ThirdCodeEntry.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Moves focus to the fourth entry when this one goes from empty to filled. Edits to a
        /// non-empty value do nothing.
        /// </summary>
        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Check if the OldText value is not empty and do nothing if else.
            // This is to avoid issues when typing with the default keyboard in iOS trigging the NewText to be added twice.
            if (string.IsNullOrEmpty(e.OldTextValue))
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (e.NewTextValue.Length >= 1)
                    {
                        // Valid NewText value in this entry
                        this.FourthCodeEntry.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Filling the last entry only removes focus. The code is sent when Continue is pressed,
        /// not when the fourth character arrives.
        /// </summary>
        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Check if the OldText value is not empty and do nothing if else.
            // This is to avoid issues when typing with the default keyboard in iOS trigging the NewText to be added twice.
            if (string.IsNullOrEmpty(e.OldTextValue))
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (e.NewTextValue.Length >= 1)
                    {
                        // Valid NewText value in this entry
                        this.FourthCodeEntry.Unfocus();
                    }
                }
            }
        }
        /// <summary>
        /// The four Focused handlers keep the cursor at the boundary between filled and empty
        /// entries. A filled entry hands focus forward, and an empty entry whose predecessor is
        /// also empty hands it back, each step able to trigger the next. Example with
        /// "1","2","","": focusing the first entry moves focus to the second, then to the third,
        /// which keeps it because the second is filled.
        /// </summary>
        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FirstCodeEntry.Text))
            {
                this.SecondCodeEntry.Focus();
            }
        }
        /// <summary>
        /// When the second entry is empty and the first is filled, focus stays here, because that
        /// is the next slot to type into.
        /// </summary>
        private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                this.ThirdCodeEntry.Focus();
            }
            else
            {
                if (string.IsNullOrEmpty(FirstCodeEntry.Text))
                {
                    this.FirstCodeEntry.Focus();
                }
            }
        }
        private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                this.FourthCodeEntry.Focus();
            }
            else
            {
                if (string.IsNullOrEmpty(SecondCodeEntry.Text))
                {
                    this.SecondCodeEntry.Focus();
                }
            }
        }
        /// <summary>
        /// An empty fourth entry sends focus back when the third is also empty, and
        /// ThirdCodeEntry_Focused may pass it further back. A filled fourth entry keeps focus.
        /// </summary>
        private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
                {
                    this.ThirdCodeEntry.Focus();
                }
            }
        }
        /// <summary>
        /// Moves focus to the first entry. It clears this entry if it holds a character and
        /// otherwise clears the first. Example with "1","2": backspace here clears the second, and
        /// because the first still holds "1", FirstCodeEntry_Focused passes focus back to the now
        /// empty second entry.
        /// </summary>
        private void SecondCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                this.FirstCodeEntry.Text = "";
                this.FirstCodeEntry.Focus();
            }
            else
            {
                this.SecondCodeEntry.Text = "";
                this.FirstCodeEntry.Focus();
            }
        }
        /// <summary>
        /// Same pattern one position later: it clears the third entry, or the second if the third
        /// is already empty, and sends focus to the second. Clearing the second does not change
        /// Continue, since only the first entry controls it.
        /// </summary>
        private void ThirdCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                this.SecondCodeEntry.Text = "";
                this.SecondCodeEntry.Focus();
            }
            else
            {
                this.ThirdCodeEntry.Text = "";
                this.SecondCodeEntry.Focus();
            }
        }
        /// <summary>
        /// Same pattern for the last pair: it clears the fourth entry, or the third if the fourth
        /// is already empty, and sends focus to the third.
        /// </summary>
        private void FourthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                this.ThirdCodeEntry.Text = "";
                this.ThirdCodeEntry.Focus();
            }
            else
            {
                this.FourthCodeEntry.Text = "";
                this.ThirdCodeEntry.Focus();
            }
        }
        #endregion

        /// <summary>
        /// Joins the four entries into one code, where a null Text appends nothing, and checks the
        /// length before validating. Example: "1","2","","4" joins to "124", length 3, so the
        /// default error message is shown and nothing is sent.
        /// </summary>
        private async void PerformVerification()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(FirstCodeEntry.Text);
            sb.Append(SecondCodeEntry.Text);
            sb.Append(ThirdCodeEntry.Text);
            sb.Append(FourthCodeEntry.Text);

            string inviteCode = sb.ToString();

            if (string.IsNullOrEmpty(inviteCode) || inviteCode.Length < 4)
            {
                SetErrorState(true);
                return;
            }

            // On the sign-in and multi-factor paths ShortGuid is null here. That has no effect,
            // because ValidateCodeEntry returns true without sending the request when no sign-up
            // service exists.
            var request = new VerifyPendingSignupRequest
            {
                Code = inviteCode,
                ShortGuid = this.PendingSignupShortGuid
            };

            // A false result, including one caused by an exception, shows the not-valid message
            // and leaves the entries editable for another try.
            this.CodeIsValid = await ValidateCodeEntry(request);
            if (this.CodeIsValid == false)
            {
                SetErrorState(true, "This code is not valid. Please try again or send another code.");
                return;
            }

            // Runs only after a successful check. It passes the guid and code up to the page that
            // opened this popup, only when the email-signup constructor set _parentPage; the
            // other constructors leave it null.
            if (this._parentPage != null)
                this._parentPage.SetVerifiedSignupGuid(request.ShortGuid, request.Code);
            
            // The sign-up tracking event also fires only on the email sign-up path, after the
            // parent page has received the verified guid.
            if (this._parentPage != null)
                this._eventTrackingService.TrackSignupVerifyEmail();
            
            // After a pass, it clears the error, stores the code in MfaSmsCode, shows the spinner
            // and locks the entries before closing, so the caller can read MfaSmsCode and
            // CodeIsValid once the popup is gone. Close is not awaited, so this method returns
            // while the popup is still closing.
            SetErrorState(false);
            MfaSmsCode = inviteCode;

            ShowCheckingStatusIndicator(true);
            SetCodeInputReadOnly(true);

            _verificationAttempted = true;
            Close();
        }
        /// <summary>
        /// Returns the server's verdict: true only when the call succeeds and the result says
        /// Verified. Any exception is reported and counted as an invalid code, so a network failure
        /// shows the same message as a wrong code.
        /// </summary>
        private async Task<bool> ValidateCodeEntry(VerifyPendingSignupRequest request)
        {
            // Sign-in and multi-factor codes are checked by the caller through MfaSmsCode.
            if (_signUpApiService == null)
                return true;

            try
            {
                var result = await _signUpApiService.VerifyPendingSignUpAsync(request);
                
                return (result.Success && result.Value.Verified);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// After a verification attempt, a tap on a code field unlocks and clears the entries so a
        /// fresh code can be typed. Every tap also hides the status views and moves focus to the
        /// first entry. Because _verificationAttempted is never reset, every later tap clears the
        /// entries too.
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
        /// Wraps ClosePopup as async void, so synchronous code can start the close without waiting
        /// for it.
        /// </summary>
        private async void Close()
        {
            await ClosePopup();
        }

        /// <summary>
        /// Requests a new code for PhoneNumberToVerify with codeResent set, so the success toast
        /// names the number. The entries are cleared only when sending succeeds.
        /// </summary>
        private async void SendNewCodeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await SendVerificationCodeAsync(PhoneNumberToVerify, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Closes through the header without setting IsCancelled. A caller can still tell this
        /// close apart from a successful one by CodeIsValid, which stays false unless a check
        /// passed.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

    }
}
