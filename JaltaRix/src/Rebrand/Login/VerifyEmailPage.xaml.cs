/*
 * Collects an email for sign-up, checks its format, asks the signup API to create a pending
 * signup, and on success opens a code-verification popup that is handed this page. The popup
 * reports back through SetVerifiedSignupGuid, and when it disappears NavigateToStepTwo either
 * pushes CreateAccountPage with the stored guid and code or unlocks the form again. The entry and
 * button are locked while a request runs and unlocked on validation failure, API failure, an
 * unverified popup close, or an exception in the click handler. Exceptions are sent to
 * RaygunHelper instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailPage : Rebrand.Xaml.Controls.BasePage
    {
        /// <summary>
        /// Set to true only by SetVerifiedSignupGuid and never reset, so once true every later
        /// popup close advances to CreateAccountPage.
        /// </summary>
        private bool _emailVerified;
        private string _verifiedSignupShortGuid;
        private string _verificationCode;
        /// <summary>
        /// Mirrors whether the error UI is shown, letting the focus handler skip redundant clears.
        /// </summary>
        private bool _showingEmailError;

        private readonly SignUpApiService _signUpApiService;

        /// <summary>
        /// Limits the unfocus tracking call to once per page instance.
        /// </summary>
        private bool _hasTrackedEmail;


        public VerifyEmailPage() : base(true, false, false, false)
        {
            // Resolved from the app's service provider, not passed into the constructor.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            // Pads the page content to the iOS safe area.
            if (Device.RuntimePlatform == Device.iOS)
                On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs when the verification popup disappears; _emailVerified decides whether the signup
        /// advances or the user may try again.
        /// </summary>
        private async void NavigateToStepTwo()
        {
            if (_emailVerified)
            {
                await PushPageAsync(new CreateAccountPage(_verifiedSignupShortGuid, _verificationCode));
            }
            else
            {
                //allow it to call again in case it was disabled
                SetEmailEntryUsable(true);
                SetVerifyEmailButtonUsable(true);
            }
        }

        /// <summary>
        /// UI changes are queued to the main thread because callers may run after awaits; the
        /// property is set later, not during this call.
        /// </summary>
        private void SetEmailEntryUsable(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EmailEntry.IsEnabled = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetVerifyEmailButtonUsable(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    VerifyEmailButton.IsEnabled = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The flag updates immediately on the calling thread while the visuals update later on the
        /// main thread. The empty default message leaves the hidden label with no text when
        /// clearing.
        /// </summary>
        private void ShowEmailEntryErrorState(bool value, string message = "")
        {
            try
            {
                _showingEmailError = value;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                        EmailEntry.SetInvalidState();
                    else
                        EmailEntry.SetValidState();

                    EmailEntryErrorLabel.Text = message;
                    EmailEntryErrorLabel.IsVisible = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Returns to the previous page on the navigation stack.
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EmailEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focusing the entry clears a shown error so the user can retype without stale red
                // text.
                if (_showingEmailError)
                    ShowEmailEntryErrorState(false);

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Live check only toggles the button; messages come from PerformEmailValidation on
                // click. For example "a@b" enables it only if IsValidEmailFormat accepts it.
                VerifyEmailButton.IsEnabled = EnableVerifyEmailCTA(e.NewTextValue);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VerifyEmailButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both controls are locked before any await so a second tap cannot start a
                // parallel request.
                SetEmailEntryUsable(false);
                SetVerifyEmailButtonUsable(false);

                // Validates the untrimmed text; trimming happens only after it passes.
                if (PerformEmailValidation(EmailEntry.Text))
                {
                    //trim the string off whitespace
                    string email = EmailEntry.Text.Trim();

                    // The trimmed address is saved as the username before the API call, whatever
                    // the outcome.
                    AppSettings.Username = email;

                    CreatePendingSignupRequest request = new CreatePendingSignupRequest()
                    {
                        Email = email
                    };

                    ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError> response =
                        await CreatePendingSignup(request);

                    // request.Email holds the trimmed address, so the popup shows what was sent.
                    await HandlePendingSignupResults(response, request.Email);
                }
                else
                {
                    SetEmailEntryUsable(true);
                    SetVerifyEmailButtonUsable(true);
                }
            }
            catch (Exception ex)
            {
                SetEmailEntryUsable(true);
                SetVerifyEmailButtonUsable(true);
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void VerifyPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                NavigateToStepTwo();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On an exception the service call is replaced by a result built with false, so the caller
        /// still gets a value instead of an exception.
        /// </summary>
        private async Task<ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>> CreatePendingSignup(
            CreatePendingSignupRequest request)
        {
            try
            {
                return await _signUpApiService.CreatePendingSignUpAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return new ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>(false);
        }

        private async Task HandlePendingSignupResults(
            ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError> result, string email)
        {
            try
            {
                if (result.Success)
                {
                    // The popup receives this page so it can call SetVerifiedSignupGuid, and the
                    // Disappearing subscription then routes control to NavigateToStepTwo.
                    VerifyEmailCodePopup page = new VerifyEmailCodePopup(result.Value.SignupGuid, email, this);
                    page.Disappearing += VerifyPopup_Disappearing;
                    await ShowPopupPageAsync(page);
                }
                else
                {
                    if (result.ErrorCode == CreatePendingSignupError.InternetConnectionError)
                    {
                        ShowEmailEntryErrorState(true,
                            "Please check your internet connection and try again.");
                    }
                    else if ((result.ErrorCode == CreatePendingSignupError.EmailAlreadyExists) ||
                          (result.ErrorCode == CreatePendingSignupError.EmailAlreadyRegistered) ||
                          (result.ErrorCode == CreatePendingSignupError.EmailChangeMaximumAttemptReached))
                    {
                        ShowEmailEntryErrorState(true, result.ErrorMessage);
                    }

                    // Setting the text fires TextChanged, which disables the button for empty
                    // text; the queued unlock below runs afterwards, so the button ends enabled
                    // with an empty entry.
                    EmailEntry.Text = "";

                    SetEmailEntryUsable(true);
                    SetVerifyEmailButtonUsable(true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Called by the popup. A null or empty shortGuid is ignored, leaving _emailVerified false
        /// so closing the popup just unlocks the form; a value like "abc" stores both arguments and
        /// enables advancing.
        /// </summary>
        public void SetVerifiedSignupGuid(string shortGuid, string verificationCode)
        {
            try
            {
                if (!string.IsNullOrEmpty(shortGuid))
                {
                    _emailVerified = true;
                    _verificationCode = verificationCode;
                    _verifiedSignupShortGuid = shortGuid;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }




        private bool EnableVerifyEmailCTA(string email)
        {
            // True only for text that is not blank and passes IsValidEmailFormat; null yields
            // false without calling the helper.
            return (!string.IsNullOrEmpty(email) && !string.IsNullOrWhiteSpace(email) &&
                    CommonHelper.IsValidEmailFormat(email));
        }

        /// <summary>
        /// Checks blankness before format so each case gets its own message, and clears any shown
        /// error on success. If an exception occurs it returns false without touching the error
        /// state.
        /// </summary>
        private bool PerformEmailValidation(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email) || (string.IsNullOrWhiteSpace(email)))
                {
                    ShowEmailEntryErrorState(true, "Please enter an email address.");
                    return false;
                }

                if (CommonHelper.IsValidEmailFormat(email))
                {
                    ShowEmailEntryErrorState(false);
                    return true;
                }

                ShowEmailEntryErrorState(true, "Please enter a valid email address.");

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        private async void EmailEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Uses IsValidAppEmailFormat, a different helper from the button check, and records
            // the field once after the first valid unfocus.
            if (CommonHelper.IsValidAppEmailFormat(EmailEntry.Text) && !_hasTrackedEmail)
            {
                _eventTrackingService.TrackSignupEmailField();
                _hasTrackedEmail = true;
            }
        }

        private async void SignIn_Tapped(object sender, EventArgs e)
        {
            // Pushes the login page for users who already have an account.
            await PushPageAsync(new LoginPage());
        }

        private async void InfoIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
             // Shows a fixed informational alert about the Match ID; nothing on this page reads
             // the result.
             await DisplayAlert("Match Id", "The Match ID is provided to you by your co-parent once they’ve created an account. It is one of multiple ways to match accounts during Step 4 of the sign-up process.", "Ok");
        }
    }
}
