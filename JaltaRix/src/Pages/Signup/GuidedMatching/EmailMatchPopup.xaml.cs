/*
 * Shows a popup where the user enters a co-parent's email address and asks the sign-up API whether
 * it matches a pending match. In the guided flow a prompt layout appears first, and the email
 * layout only after the user picks it; otherwise the email layout shows straight away. A tap on
 * verify checks the text's format, sends the trimmed address through ValidateEmailMatch, then
 * hands the result to HandleValidateEmailMatchResult. That method either switches to the success
 * state and tells the optional parent page, or shows the failure state and closes the popup. UI
 * helpers queue their changes on the main thread so they can run after awaits.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using JaltaRix.Controls.Pages;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.GuidedMatching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailMatchPopup : BasePopupPage
    {
        /// <summary>
        /// When true, the prompt layout is shown first and OnAppearing skips auto-focus.
        /// </summary>
        private readonly bool _fromGuidedProcess;
        /// <summary>
        /// Optional page told about a successful match; it stays null when no parent is passed, and
        /// the success path then skips the callback.
        /// </summary>
        private readonly IMatchInterruptPage _parent;
        private readonly SignUpApiService _signUpApiService;
        /// <summary>
        /// Set before a verification starts so later valid taps don't send another request; the
        /// shown code never clears it.
        /// </summary>
        private bool _isVerifying;

        public EmailMatchPopup(bool fromGuidedProcess = false, IMatchInterruptPage parent = null)
        {
            // Resolved before InitializeComponent, so the API service exists before any XAML event
            // handler can fire.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            _fromGuidedProcess = fromGuidedProcess;

            if (_fromGuidedProcess)
            {
                PromptLayout.IsVisible = true;
                UseEmailAddressLayout.IsVisible = false;
            }
            else
            {
                PromptLayout.IsVisible = false;
                UseEmailAddressLayout.IsVisible = true;
            }

            if (parent != null)
            {
                _parent = parent;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Only the direct flow has the entry visible now; the guided flow focuses it later
                // in UseInviteCodeButton_Clicked.
                if (!_fromGuidedProcess)
                {
                    FocusEmailAddressEntry();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Hides the spinner and shows a check image for true or a cross image for false in the
        /// same status image.
        /// </summary>
        private void SetIndicatorStatus(bool verified)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (verified)
                {
                    CheckingCodeIndicator.IsVisible = false;
                    CheckingCodeStatusIndicator.IsVisible = true;
                    CheckingCodeStatusIndicator.Source = "v_check.png";
                }
                else
                {
                    CheckingCodeIndicator.IsVisible = false;
                    CheckingCodeStatusIndicator.IsVisible = true;
                    CheckingCodeStatusIndicator.Source = "times_regular.png";
                }
            });
        }

        private void HideVerificationStatus()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckingCodeIndicator.IsVisible = false;
                CheckingCodeStatusIndicator.IsVisible = false;
            });
        }

        private void FocusEmailAddressEntry()
        {
            try
            {
                // Focus is queued on the main thread so it runs after the layout change that made
                // the entry visible.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!CoparentEmailAddressEntry.IsFocused)
                    {
                        CoparentEmailAddressEntry.Focus();
                    }
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    VerificationCodeErrorLabel.Text = message;
                    VerificationCodeErrorLabel.IsVisible = true;
                }
                else
                {
                    VerificationCodeErrorLabel.Text = string.Empty;
                    VerificationCodeErrorLabel.IsVisible = false;
                }
            });
        }

        private void DisableEmailAddressEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CoparentEmailAddressEntry.IsReadOnly = true;
            });
        }

        /// <summary>
        /// Only colours change here; the button stays tappable, and PerformEmailValidation still
        /// rejects bad input on tap.
        /// </summary>
        private void SetVerifyEmailButtonDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VerifyEmailMatchButton.BackgroundColor = Color.Gray;
                VerifyEmailMatchButton.TextColor = Color.White;
            });
        }

        private void SetVerifyEmailButtonEnabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VerifyEmailMatchButton.BackgroundColor = Color.FromHex("#68C4A4");
                VerifyEmailMatchButton.TextColor = Color.Black;
            });
        }

        /// <summary>
        /// Hides verify and relabels Cancel as Close, so the only way on is dismissing the popup.
        /// </summary>
        private void SetLockFailState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VerifyEmailMatchButton.IsVisible = false;
                CancelButton.Text = "Close";
            });
        }

        private void SetMatchedSuccessState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CancelButton.IsVisible = false;
                ContinueButton.IsVisible = true;
            });
        }

        /// <summary>
        /// Any exception from the service is reported and turned into a result built with false, so
        /// it can't escape the async void caller chain.
        /// </summary>
        private async Task<ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError>> ValidateEmailMatch(
            ValidateEmailMatchRequest request)
        {
            try
            {
                return await _signUpApiService.ValidateEmailMatchAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError>(false);
            }
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                _eventTrackingService.TrackSignupSkipEmail();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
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
                if (Device.RuntimePlatform == Device.iOS && e.PropertyName == "SystemPadding")
                {
                    // Keeps the email layout above the iOS bottom inset, e.g. a
                    // SystemPadding.Bottom of 34 gives a bottom padding of 54.
                    UseEmailAddressLayout.Padding = new Thickness(20, 0, 20, SystemPadding.Bottom + 20);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void UseInviteCodeButton_Clicked(object sender, EventArgs e)
        {
            PromptLayout.IsVisible = false;
            UseEmailAddressLayout.IsVisible = true;
            FocusEmailAddressEntry();
            _eventTrackingService.TrackSignupUseEmail();
        }

        private void VerifyInviteCodeButton_Clicked(object sender, EventArgs e)
        {
            // The format check uses the raw text; trimming happens only when the address is sent.
            var isEmailValid = PerformEmailValidation(CoparentEmailAddressEntry.Text);

            // Invalid input leaves _isVerifying unchanged, so the user can correct the text and
            // tap again.
            if (isEmailValid && !_isVerifying)
            {
                _isVerifying = true;
                PerformVerification(CoparentEmailAddressEntry.Text.Trim());
            }
        }

        private void CoparentEmailAddressEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text leaves the button colours as they were, since neither branch runs.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                bool isEmailValid = CommonHelper.IsValidAppEmailFormat(e.NewTextValue);

                if (isEmailValid)
                {
                    SetVerifyEmailButtonEnabled();
                }
                else
                {
                    SetVerifyEmailButtonDisabled();
                }
            }
        }

        private async void PerformVerification(string matchEmail)
        {
            // Set directly, not queued, because this runs from the verify button handler on the UI
            // thread.
            CheckingCodeIndicator.IsVisible = true;
            // Locks the entry while the request runs so the text shown matches the address that
            // was sent.
            DisableEmailAddressEntry();

            var validateRequest = new ValidateEmailMatchRequest
            {
                MatchEmail = matchEmail
            };

            var response = await ValidateEmailMatch(validateRequest);

            HandleValidateEmailMatchResult(response);
        }

        private bool PerformEmailValidation(string email)
        {
            try
            {
                // IsNullOrWhiteSpace already covers empty input; "   " gets the "Please enter an
                // email address." message, not the format message.
                if (string.IsNullOrEmpty(email) || string.IsNullOrWhiteSpace(email))
                {
                    SetErrorState(true, "Please enter an email address.");
                    return false;
                }

                bool isEmailValid = CommonHelper.IsValidAppEmailFormat(email);

                if (isEmailValid)
                {
                    // Clears any earlier error label once the input passes.
                    SetErrorState(false, "");
                    return true;
                }
                else
                {
                    SetErrorState(true, "Please enter a valid email address.");
                    return false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private async void HandleValidateEmailMatchResult(ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError> result)
        {
            // On success the entry stays read-only and Cancel is swapped for Continue, so the user
            // leaves through ContinueButton_Clicked.
            if (result.Success)
            {
                _eventTrackingService.TrackSignupQuickmatchEmail();
                SetErrorState(false, "");
                SetIndicatorStatus(true);
                DisableEmailAddressEntry();
                SetMatchedSuccessState();
                if (_parent != null)
                {
                    _parent.SetMatched(true);
                }
            }
            else
            {
                // These error codes each make the entry read-only; any other failure skips these
                // checks and goes straight to the shared failure steps below.
                if(result.ErrorCode == ValidateEmailMatchError.AttemptsLocked)
                {
                    DisableEmailAddressEntry();
                }
                if (result.ErrorCode == ValidateEmailMatchError.MatchNotFound)
                {
                    DisableEmailAddressEntry();
                }
                if (result.ErrorCode == ValidateEmailMatchError.ParentNotFound)
                {
                    DisableEmailAddressEntry();
                }
                // The cross, the lock state and the pop happen for every failure; the UI updates
                // are queued on the main thread while the pop is awaited.
                SetIndicatorStatus(false);
                SetLockFailState();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Closes the popup after a match; the parent was already told in
            // HandleValidateEmailMatchResult.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
