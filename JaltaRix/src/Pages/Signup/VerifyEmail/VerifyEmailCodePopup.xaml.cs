/*
 * Runs a popup where the user types a four-digit email verification code into four
 * single-character entries, which is then submitted for the pending signup identified by the short
 * GUID. The text-changed, focus and backspace handlers move focus between the entries and reject
 * non-digits. When the fourth digit arrives they call PerformVerification, which sends the code
 * through SignUpApiService. HandleVerifyCodeResult then turns the outcome into UI state: a success
 * view, an error message, and for some errors a lock that keeps the entries read-only. Three flags
 * shared by the handlers (attempted, locked and resent) decide whether a tap clears the entries,
 * whether input is blocked, and which error wording and resend controls appear.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Controls.Pages;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.VerifyEmail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailCodePopup : BasePopupPage
    {
        /// <summary>
        /// Receives the verified GUID and code through SetVerifiedSignupGuid when verification
        /// succeeds.
        /// </summary>
        private VerifyEmailPage _parentPage;
        /// <summary>
        /// Set once a code has been submitted. After that, a tap on the code field clears and
        /// unlocks the entries so a new code can be typed.
        /// </summary>
        private bool _verificationAttempted = false;
        /// <summary>
        /// Set by LockPageWithState. While it is true, CodeField_Tapped returns at once. Only
        /// ResentCode_Tapped clears it again.
        /// </summary>
        private bool _verificationLocked = false;
        /// <summary>
        /// Set by the first resend tap. It changes the wording of later error messages and makes a
        /// later lock hide the resend controls.
        /// </summary>
        private bool _codeResent = false;
        private readonly SignUpApiService _signUpApiService;
        
        /// <summary>
        /// Sent as ShortGuid in both the verify and the resend requests.
        /// </summary>
        private string PendingSignupShortGuid { get; set; }
        
        
        public VerifyEmailCodePopup(string shortGuid, string emailAddress, VerifyEmailPage stepOnePage)
        {
            // Every API call in this popup goes through this instance, resolved from the static
            // service provider.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            // Must run before the lines below, because they use named XAML elements such as
            // EmailAddressLabel and the code entries, which this call creates.
            InitializeComponent();
            
            _parentPage = stepOnePage;
            PendingSignupShortGuid = shortGuid;
            EmailAddressLabel.Text = emailAddress;
            SetUpInput();

            // System padding is left to the popup framework only on Android. On iOS the bottom
            // inset is applied by hand in PopupPage_PropertyChanged instead.
            if (Device.RuntimePlatform == "Android")
            {
                HasSystemPadding = true;
            }
            else
            {
                HasSystemPadding = false;
            }
        }

        /// <summary>
        /// Focuses the first entry as soon as the popup shows, so the user can start typing without
        /// tapping first.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                FocusVerificationCodeEntry();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On Android the entries ignore touches, so taps pass through to the layout beneath them.
        /// On iOS they take touches directly. Other platforms keep whatever the XAML sets.
        /// </summary>
        private void SetUpInput()
        {
            if (Device.RuntimePlatform == "Android")
            {
                FirstCodeEntry.InputTransparent = true;
                SecondCodeEntry.InputTransparent = true;
                ThirdCodeEntry.InputTransparent = true;
                FourthCodeEntry.InputTransparent = true;
            }
            
            if (Device.RuntimePlatform == "iOS")
            {
                FirstCodeEntry.InputTransparent = false;
                SecondCodeEntry.InputTransparent = false;
                ThirdCodeEntry.InputTransparent = false;
                FourthCodeEntry.InputTransparent = false;
            }
        }

        /// <summary>
        /// Shows or hides the spinner and starts or stops its animation together. The work is
        /// queued to the main thread, so it can be called from async continuations.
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
        /// With verified true, swaps the header and code input for the success header and check
        /// icon. With false, shows errorMessage in red under red-bordered frames and keeps the code
        /// input visible.
        /// </summary>
        private void SetVerificationSuccessStatus(bool verified, string errorMessage = "")
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (verified)
                    {
                        SetCodeFrameError(false);
                        ShowCheckingStatusIndicator(false);
                        StatusIndicator.IsVisible = true;
                        StatusIndicator.Source = "check_circle_outline.png";
                        SuccessHeaderLabel.IsVisible = true;
                        HeaderLabel.IsVisible = false;
                        SubtitleLabel.IsVisible = false;
                        CodeInputBody.IsVisible = false;
                    }
                    else
                    {
                        SetCodeFrameError(true);
                        // Same colour as the error border set in SetCodeFrameError, so the message
                        // and the frames match.
                        VerificationCodeErrorLabel.TextColor = Color.FromHex("#FF7272");
                        VerificationCodeErrorLabel.Text = errorMessage;
                        VerificationCodeErrorLabel.IsVisible = true;
                        ShowCheckingStatusIndicator(false);
                        StatusIndicator.IsVisible = false;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns the input area to a neutral look: no error label, spinner or status icon, and
        /// black borders. It leaves the entry text and the read-only state unchanged.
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
                    SetCodeFrameError(false);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Focuses only if the entry is not already focused. Focusing a filled first entry is
        /// forwarded to the second by FirstCodeEntry_Focused.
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Blocks further taps on the code field and makes the entries read-only. On success,
        /// Continue replaces Cancel and the resend controls are hidden. On failure, Cancel is only
        /// relabelled Close, so the user can still resend if the resend controls are visible.
        /// </summary>
        private void LockPageWithState(bool verificationSuccess)
        {
            try
            {
                _verificationLocked = true;
                SetCodeInputReadOnly(true);
                
                // Once a code has been resent, any later lock also removes the resend controls,
                // leaving Close as the only way out.
                if (_codeResent)
                {
                    ResendCodeLayout.IsVisible = false;
                }
                
                if (verificationSuccess)
                {
                    CancelButton.IsVisible = false;
                    ContinueButton.IsVisible = true;
                    ResendCodeLayout.IsVisible = false;
                }
                else
                {
                    CancelButton.Text = "Close";
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Applies the same read-only state to all four entries at once on the main thread.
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clearing the text raises TextChanged, but the entry handlers ignore it because they only
        /// act when the new text is non-empty.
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
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// True paints all four frame borders red. False restores them to black.
        /// </summary>
        private void SetCodeFrameError(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        FirstCodeFrame.BorderColor = Color.FromHex("#FF7272");
                        SecondCodeFrame.BorderColor = Color.FromHex("#FF7272");
                        ThirdCodeFrame.BorderColor = Color.FromHex("#FF7272");
                        FourthCodeFrame.BorderColor = Color.FromHex("#FF7272");
                    }
                    else
                    {
                        FirstCodeFrame.BorderColor = Color.Black;
                        SecondCodeFrame.BorderColor = Color.Black;
                        ThirdCodeFrame.BorderColor = Color.Black;
                        FourthCodeFrame.BorderColor = Color.Black;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// PopAllAsync(true) closes every popup on the popup stack with animation, not just this
        /// one.
        /// </summary>
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On iOS only, adds the bottom safe-area inset to the layout padding whenever
        /// SystemPadding changes. Example: a bottom inset of 34 gives padding of 20 left, 0 top, 20
        /// right and 54 bottom.
        /// </summary>
        private void PopupPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS" && e.PropertyName == "SystemPadding")
                {
                    PopupLayout.Padding = new Thickness(20, 0, 20, SystemPadding.Bottom + 20);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Ignored while the page is locked. Otherwise it clears the error look and refocuses the
        /// first entry, and after a prior attempt it also unlocks and empties the entries.
        /// </summary>
        private void CodeField_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if (_verificationLocked)
                {
                    return;
                }
                
                // PerformVerification leaves the entries read-only. The CodeInvalid result does
                // not lock the page, so this is how the user gets to type a new code after a wrong
                // one.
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
        /// Resets all input state and lifts any lock before the request is sent, so the entries are
        /// usable again whether or not the resend succeeds.
        /// </summary>
        private async void ResentCode_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Set before the request, so the resend-aware error wording applies even if the
                // resend fails.
                _codeResent = true;
                _verificationLocked = false;
                SetCodeInputReadOnly(false);
                ShowCheckingStatusIndicator(false);
                HideVerificationSuccessStatus();
                ResetCodeEntryInputs();

                // Shows progress on the resend label while the request runs.
                // HandleResendVerifyCodeResults replaces it afterwards.
                ResendCodeLabel.Text = "Sending..";
                ResendIndicator.IsVisible = true;
                ResendIndicator.IsRunning = true;
                var request = new ResendVerifyCodeRequest()
                {
                    ShortGuid = PendingSignupShortGuid
                };
                // ResendVerifyCode catches exceptions and returns a failed result, so the handler
                // below always receives a result.
                var result = await ResendVerifyCode(request);
                await HandleResendVerifyCodeResults(result);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reports any exception from the service and returns a result built with false, so callers
        /// see a failed result instead of an exception.
        /// </summary>
        private async Task<ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>> CreatePendingSignup(CreatePendingSignupRequest request)
        {
            try
            {
                return await _signUpApiService.CreatePendingSignUpAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>(false);
            }
        }

        /// <summary>
        /// Same wrapping as the other API helpers: an exception becomes a failed ApiRequestResult
        /// after it is reported.
        /// </summary>
        private async Task<ApiRequestResult<ResendVerifyCodeResult>> ResendVerifyCode(ResendVerifyCodeRequest request)
        {
            try
            {
                return await _signUpApiService.ResendVerifyCodeAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<ResendVerifyCodeResult>(false);
            }
        }

        /// <summary>
        /// Turns an exception from the verify call into a failed result, which
        /// HandleVerifyCodeResult then treats like any other failure.
        /// </summary>
        private async Task<ApiRequestResult<VerifyPendingSignupResult, VerifyPendingSignupError>> VerifyPendingSignUp(VerifyPendingSignupRequest request)
        {
            try
            {
                return await _signUpApiService.VerifyPendingSignUpAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<VerifyPendingSignupResult, VerifyPendingSignupError>(false);
            }
        }

        /// <summary>
        /// Does nothing for an empty code. Otherwise it records the attempt, makes the entries
        /// read-only and shows the spinner while the request runs. Example: entries holding 1, 2, 3
        /// and 4 produce the code 1234.
        /// </summary>
        private async void PerformVerification(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                _verificationAttempted = true;
                SetCodeInputReadOnly(true);
                HideVerificationSuccessStatus();
                ShowCheckingStatusIndicator(true);
                var request = new VerifyPendingSignupRequest()
                {
                    ShortGuid = PendingSignupShortGuid,
                    Code = code
                };
                var result = await VerifyPendingSignUp(request);
                await HandleVerifyCodeResult(result, request);
            }
        }
        
        /// <summary>
        /// On success, shows the success view, locks the page in success mode, passes the GUID and
        /// code to the parent page and tracks the event. On failure, each known error code is
        /// checked in turn and chooses its message and whether to lock.
        /// </summary>
        private async Task HandleVerifyCodeResult(ApiRequestResult<VerifyPendingSignupResult, VerifyPendingSignupError> result, VerifyPendingSignupRequest request)
        {
            ShowCheckingStatusIndicator(false);
            if (result.Success)
            {
                SetVerificationSuccessStatus(true);
                LockPageWithState(true);
                _parentPage.SetVerifiedSignupGuid(request.ShortGuid, request.Code);

                _eventTrackingService.TrackSignupVerifyEmail();
            }
            else
            {
                // TooManyAttempts locks the page. The message asks the user to resend only if no
                // resend has happened yet.
                if (result.ErrorCode == VerifyPendingSignupError.TooManyAttempts)
                {
                    if (!_codeResent)
                    {
                        SetVerificationSuccessStatus(false, "Too many attempts. Please resend a New Verification code.");
                        LockPageWithState(false);
                    }
                    else
                    {
                        SetVerificationSuccessStatus(false, "Too many attempts.");
                        LockPageWithState(false);
                    }
                }

                // Expired and already-redeemed codes also lock the page, leaving resend or Close
                // as the next step.
                if (result.ErrorCode == VerifyPendingSignupError.CodeExpired)
                {
                    SetVerificationSuccessStatus(false,
                        "This code has expired. Please resend a new verification code.");
                    LockPageWithState(false);
                }

                if (result.ErrorCode == VerifyPendingSignupError.CodeRedeemed)
                {
                    SetVerificationSuccessStatus(false, "Code has been redeemed.");
                    LockPageWithState(false);
                }

                // CodeInvalid is the only handled failure that does not lock the page, so a tap on
                // the code field can clear the entries for another try.
                if (result.ErrorCode == VerifyPendingSignupError.CodeInvalid)
                {
                    if (!_codeResent)
                    {
                        SetVerificationSuccessStatus(false,
                            "This code is not valid. Please try again or resend the verification code.");
                    }
                    else
                    {
                        SetVerificationSuccessStatus(false, "This code is not valid. Please try again.");
                    }
                }
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. On success, the label turns into a
        /// green confirmation and the tap handler is detached, so the label cannot trigger a second
        /// resend. On failure, the whole resend layout is hidden.
        /// </summary>
        private Task HandleResendVerifyCodeResults(ApiRequestResult<ResendVerifyCodeResult> result)
        {
            try
            {
                if (result.Success)
                {
                    ResendIndicator.IsVisible = false;
                    ResendCodeLabel.TextColor = Color.FromHex("#68C4A4");
                    ResendCodeLabel.Text = "A new verification code has been successfully sent. Please check your inbox.";
                    ResentCode.Tapped -= ResentCode_Tapped;
                }
                else
                {
                    ResendIndicator.IsVisible = false;
                    ResendCodeLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            return Task.CompletedTask;
        }
        
        #region input handling
        /// <summary>
        /// Each TextChanged handler acts only when an entry goes from empty to non-empty, so
        /// deleting text or clearing it in code never moves focus. A digit moves focus to the next
        /// entry. A non-digit is wiped, and the TextChanged event that wiping raises is ignored.
        /// Example: typing 7 moves focus to the second entry, while typing a clears the first.
        /// </summary>
        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                // Only the first character of the new text is examined.
                var value = e.NewTextValue[0];
                if (char.IsDigit(value))
                {
                    SecondCodeEntry.Focus();
                }
                else
                {
                    FirstCodeEntry.Text = "";
                }
            }
        }

        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                var value = e.NewTextValue[0];
                if (char.IsDigit(value))
                {
                    ThirdCodeEntry.Focus();
                }
                else
                {
                    SecondCodeEntry.Text = "";
                }
            }
        }

        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                var value = e.NewTextValue[0];
                if (char.IsDigit(value))
                {
                    FourthCodeEntry.Focus();
                }
                else
                {
                    ThirdCodeEntry.Text = "";
                }
            }
        }
        /// <summary>
        /// A digit in the last entry ends input. The entry is unfocused and the concatenated text
        /// of all four entries is submitted. Example: 1, 2, 3 and 9 submit 1239.
        /// </summary>
        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                var value = e.NewTextValue[0];
                if (char.IsDigit(value))
                {
                    FourthCodeEntry.Unfocus();
                    PerformVerification(FirstCodeEntry.Text + SecondCodeEntry.Text + ThirdCodeEntry.Text + FourthCodeEntry.Text);
                }
                else
                {
                    FourthCodeEntry.Text = "";
                }
            }
        }

        /// <summary>
        /// The focus handlers steer focus to the first empty slot. A filled entry passes focus
        /// forward, and an empty entry whose predecessor is empty passes it back.
        /// </summary>
        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
           if (!string.IsNullOrEmpty(FirstCodeEntry.Text))
           {
               SecondCodeEntry.Focus();
           } 
        }

        /// <summary>
        /// Example: tapping an empty second entry while the first is empty sends focus back to the
        /// first.
        /// </summary>
        private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                ThirdCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(FirstCodeEntry.Text))
            {
                FirstCodeEntry.Focus();
            }
        }

        /// <summary>
        /// When this entry and the second are both empty, focus goes to the second, and its own
        /// handler may send it on to the first.
        /// </summary>
        private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                FourthCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                SecondCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Focusing a filled last entry clears it and hides the error look, so typing a digit again
        /// resubmits. The TextChanged raised by clearing is ignored.
        /// </summary>
        private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                FourthCodeEntry.Text = "";
                HideVerificationSuccessStatus();
            }
            else if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                ThirdCodeEntry.Focus();
            }
        }

        /// <summary>
        /// Backspace always ends with a call to focus the first entry. In the else branch the first
        /// entry still holds text, so FirstCodeEntry_Focused forwards focus to the now-empty second
        /// entry.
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
        /// When the third entry is empty, backspace clears the second and moves focus there.
        /// Otherwise it clears the third and focuses the second, whose handler sees text and
        /// forwards focus back to the now-empty third.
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
        /// Acts only when the last entry is already empty: it clears the third entry and moves
        /// focus there.
        /// </summary>
        private void FourthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                ThirdCodeEntry.Text = "";
                ThirdCodeEntry.Focus();
            }
        }
        #endregion
    }
}
