/*
 * Runs the email step of signup: the address typed by the user is checked locally, sent to the
 * signup API to create a pending signup, and on success a code popup opens. The popup receives
 * this page, and SetVerifiedSignupGuid is the public hook that records a verified guid and code in
 * page fields. When the popup disappears, NavigateToStepTwo reads that shared state and either
 * pushes CreateAccountPage or unlocks the form for another try. While a request is running, the
 * entry is read-only and the button is hidden. Control changes are posted to the main thread, and
 * exceptions are reported through RaygunHelper instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Pages.Signup.CreateAccount;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.VerifyEmail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailPage : BaseContentPage
    {
        /// <summary>
        /// Only SetVerifiedSignupGuid sets this, and only for a non-empty guid. Nothing resets it,
        /// so once it is true every later popup dismissal navigates forward.
        /// </summary>
        private bool _emailVerified = false;
        /// <summary>
        /// Passed together with _verificationCode to CreateAccountPage when the page moves on to
        /// the next step.
        /// </summary>
        private string _verifiedSignupShortGuid = null;
        private string _verificationCode = null;
        /// <summary>
        /// Set inside the main-thread callback of ShowEmailEntryErrorState. It can lag briefly
        /// behind the call that changes it.
        /// </summary>
        private bool _showingEmailError;

        private readonly SignUpApiService _signUpApiService;
        /// <summary>
        /// Makes TrackSignupEmailField fire at most once per page instance.
        /// </summary>
        private bool _hasTrackedEmail = false;

        public VerifyEmailPage() : base(true, false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            // On iOS the layout is kept inside the safe area.
            if (Device.RuntimePlatform == "iOS")
            {
                On<iOS>().SetUseSafeArea(true);
            }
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
        /// Runs from the popup's Disappearing handler. If the popup closed without a verified guid
        /// (for example, dismissed with no code entered), the entry and button come back so the
        /// user can retry.
        /// </summary>
        private async void NavigateToStepTwo()
        {
            if (_emailVerified)
            {
                // The verified guid and code recorded by SetVerifiedSignupGuid are handed to the
                // next page.
                await PushNavigationPage(new CreateAccountPage(_verifiedSignupShortGuid, _verificationCode), true, false);
            }
            else
            {
                SetEmailEntryUsable(true);
                SetVerifyEmailButtonUsable(true);
            }
        }

        /// <summary>
        /// true gives an editable entry with black text and a hidden spinner. false gives a
        /// read-only, dark-grey entry with a running spinner. The change is posted to the main
        /// thread because callers also run after awaits.
        /// </summary>
        private void SetEmailEntryUsable(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        EmailEntry.IsReadOnly = false;
                        EmailEntry.TextColor = Color.Black;
                        EmailEntryIndicator.IsVisible = false;
                        EmailEntryIndicator.IsRunning = false;
                    }
                    else
                    {
                        EmailEntry.IsReadOnly = true;
                        EmailEntry.TextColor = Color.DarkGray;
                        EmailEntryIndicator.IsVisible = true;
                        EmailEntryIndicator.IsRunning = true;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            };
        }

        /// <summary>
        /// Disabling and hiding the button together stops a second tap while a request is in
        /// flight.
        /// </summary>
        private void SetVerifyEmailButtonUsable(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    VerifyEmailButton.IsEnabled = value;
                    VerifyEmailButton.IsVisible = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            };
        }

        /// <summary>
        /// Only colours change here; the button stays enabled either way, and the click handler
        /// validates the text again.
        /// </summary>
        private void SetVerifyEmailButtonAppearance(bool fieldsPassValidation)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (fieldsPassValidation)
                    {
                        VerifyEmailButton.BackgroundColor = Color.FromHex("#0A6968");
                        VerifyEmailButton.TextColor = Color.White;
                    }
                    else
                    {
                        VerifyEmailButton.BackgroundColor = Color.LightGray;
                        VerifyEmailButton.TextColor = Color.White;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            };
        }

        /// <summary>
        /// When cleared, the label and frame return to their normal colours and the message text is
        /// emptied. message is used only when value is true.
        /// </summary>
        private void ShowEmailEntryErrorState(bool value, string message = "")
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        _showingEmailError = true;
                        EmailAddressLabel.TextColor = Color.Red;
                        EmailEntryFrame.BorderColor = Color.Red;
                        EmailEntryFrame.BackgroundColor = Color.LightGray;
                        EmailEntryErrorLabel.Text = message;
                        EmailEntryErrorLabel.IsVisible = true;
                    }
                    else
                    {
                        _showingEmailError = false;
                        EmailAddressLabel.TextColor = Color.Black;
                        EmailEntryFrame.BorderColor = Color.FromHex("#cfcfcf");
                        EmailEntryFrame.BackgroundColor = Color.Transparent;
                        EmailEntryErrorLabel.Text = string.Empty;
                        EmailEntryErrorLabel.IsVisible = false;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            };
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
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
                // Focusing the entry removes any visible error so the user can retype.
                if (_showingEmailError)
                {
                    ShowEmailEntryErrorState(false);
                }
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
                // Null or empty text leaves the button colour as it was. That is why paths that
                // blank the entry also set the grey appearance themselves.
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (CommonHelper.IsValidAppEmailFormat(e.NewTextValue))
                    {
                        SetVerifyEmailButtonAppearance(true);
                    }
                    else
                    {
                        SetVerifyEmailButtonAppearance(false);
                    }
                }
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
                // Controls are locked before validation; every branch below either unlocks them
                // again or opens the popup.
                SetEmailEntryUsable(false);
                SetVerifyEmailButtonUsable(false);

                if (PerformEmailValidation(EmailEntry.Text))
                {
                    // Validation ran on the untrimmed text. The trimmed address is stored in
                    // AppSettings.Username and sent in the request.
                    var email = EmailEntry.Text.Trim();

                    AppSettings.Username = email;

                    var request = new CreatePendingSignupRequest()
                    {
                        Email = email,
                    };

                    // CreatePendingSignup catches its own exceptions, so a network failure arrives
                    // here as a result, not as an exception.
                    ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError> result = await CreatePendingSignup(request);

                    await HandlePendingSignupResults(result, request.Email);
                }
                else
                {
                    SetEmailEntryUsable(true);
                    SetVerifyEmailButtonUsable(true);
                    SetVerifyEmailButtonAppearance(false);
                }
            }
            catch (Exception ex)
            {
                // Restores an editable entry, a visible button and the grey appearance if anything
                // above throws.
                SetEmailEntryUsable(true);
                SetVerifyEmailButtonUsable(true);
                SetVerifyEmailButtonAppearance(false);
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

        private async Task<ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>> CreatePendingSignup(CreatePendingSignupRequest request)
        {
            try
            {
                // Any exception from the service is reported and turned into a result built with
                // false. The caller then takes the failure branch of HandlePendingSignupResults.
                var result = await _signUpApiService.CreatePendingSignUpAsync(request);

                return result;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                return new ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError>(false);
            }
        }

        private async Task HandlePendingSignupResults(ApiRequestResult<CreatePendingSignupResult, CreatePendingSignupError> result, string email)
        {
            try
            {
                if (result.Success)
                {
                    // The handler is attached before the popup is shown, so its closing always
                    // reaches NavigateToStepTwo.
                    var popupPage = new VerifyEmailCodePopup(result.Value.SignupGuid, email, this);

                    popupPage.Disappearing += VerifyPopup_Disappearing;

                    await ShowPopupPageAsync(popupPage);
                }
                else
                {
                    // Undefined shows a connectivity message. InvalidEmailFormat, AlreadyVerified
                    // and AlreadyExists show the server's message. Any other code shows no error
                    // text, but the form is still reset below.
                    if (result.ErrorCode == CreatePendingSignupError.Undefined)
                    {
                        ShowEmailEntryErrorState(true, "Please check your internet connection and try again.");
                    }
                    else if (result.ErrorCode == CreatePendingSignupError.InvalidEmailFormat ||
                             result.ErrorCode == CreatePendingSignupError.AlreadyVerified ||
                             result.ErrorCode == CreatePendingSignupError.AlreadyExists)
                    {
                        ShowEmailEntryErrorState(true, result.ErrorMessage);
                    }

                    // Clearing the text raises TextChanged with an empty value, which does not
                    // recolour the button; the explicit grey appearance below handles that.
                    EmailEntry.Text = "";

                    SetEmailEntryUsable(true);
                    SetVerifyEmailButtonUsable(true);
                    SetVerifyEmailButtonAppearance(false);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Called from outside the page. A null or empty guid is ignored, leaving _emailVerified
        /// false so the next dismissal unlocks the form. The code is stored as given, even if null.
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

        private bool PerformEmailValidation(string email)
        {
            try
            {
                // Null, empty and whitespace-only input such as "   " all get the "enter an email"
                // message. Other text is passed to the format check, which decides between
                // clearing the error and showing the "valid email" message.
                if (string.IsNullOrEmpty(email) || string.IsNullOrWhiteSpace(email))
                {
                    ShowEmailEntryErrorState(true, "Please enter an email address.");
                    return false;
                }
                else if (CommonHelper.IsValidAppEmailFormat(email))
                {
                    ShowEmailEntryErrorState(false);
                    return true;
                }
                else
                {
                    ShowEmailEntryErrorState(true, "Please enter a valid email address.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                // An exception counts as invalid, so the click handler unlocks the form.
                return false;
            }
        }

        private async void EmailEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Tracks only when focus leaves with a correctly formatted address. Blurs with invalid
            // text do not use up the single tracking call.
            if (CommonHelper.IsValidAppEmailFormat(EmailEntry.Text) && !_hasTrackedEmail)
            {
                _eventTrackingService.TrackSignupEmailField();
                _hasTrackedEmail = true;
            }
        }
    }
}
