/*
 * Runs the final step of a pending signup: it collects first name, last name, a password with its
 * confirmation and terms-of-service agreement, then creates the account for the short guid and
 * verification code given to the constructor. Every text change reruns PerformValidation, which
 * only recolours the create button. Focus handlers clear a field's error and scroll the form, and
 * unfocus handlers send one-time analytics events and check the passwords. The create button
 * re-checks the trimmed values, builds a CreateAccountRequest with a Windows time zone id and
 * passes it to CreateAccount. On success CreateAccount stores the session in AppSettings and moves
 * on to AddMFAPage; all UI changes are posted to the main thread.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using TimeZoneConverter;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.EventTracking.Consent;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.CreateAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateAccountPage : BaseContentPage
    {
        #region Private Variables

        /// <summary>
        /// Created and cleared only inside main-thread callbacks; it is null whenever no spinner is
        /// showing.
        /// </summary>
        private IProgressDialog loadingSpinner;
        private IAdjustService _adjustService;
        private readonly SignUpApiService _signUpApiService;

        /// <summary>
        /// Each flag is set right after its analytics event first fires, so each field event is
        /// sent at most once per page instance.
        /// </summary>
        private bool _firstNameTracked;
        private bool _lastNameTracked;
        private bool _passwordTracked;
        private bool _verifyPasswordTracked;
        private bool _checkboxTracked;
        private bool _agreeAndContinueTracked;

        #endregion

        #region Properties

        /// <summary>
        /// Both values come from the constructor and go unchanged into the CreateAccountRequest as
        /// PendingSignupGuid and Code.
        /// </summary>
        private string PendingSignupShortGuid { get; set; }
        private string VerificationCode { get; set; }

        #endregion

        #region Constructors

        public CreateAccountPage(string shortGuid, string verificationCode) : base(true, false)
        {
            // The API service is resolved before InitializeComponent, so it is available before
            // any XAML event handler can fire.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            PendingSignupShortGuid = shortGuid;
            VerificationCode = verificationCode;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Keeps the page content inside the iOS safe area insets.
                On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            }

            _adjustService = DependencyService.Get<IAdjustService>();
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// True turns the label red, gives the frame a red border and grey background, and shows
        /// NameErrorLabel; false restores the defaults. NameErrorLabel is shared with the last
        /// name, so clearing one name field also hides the message even if the other is still in
        /// error.
        /// </summary>
        void ShowFirstNameErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(()=>
            {
                if (value)
                {
                    FirstNameLabel.TextColor = Color.Red;
                    FirstNameFrame.BorderColor = Color.Red;
                    FirstNameFrame.BackgroundColor = Color.LightGray;
                    NameErrorLabel.IsVisible = true;
                }
                else
                {
                    FirstNameLabel.TextColor = Color.Black;
                    FirstNameFrame.BorderColor = Color.FromHex("#CFCFCF");
                    FirstNameFrame.BackgroundColor = Color.Transparent;
                    NameErrorLabel.IsVisible = false;
                }
            });
        }

        void ShowLastNameErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    LastNameLabel.TextColor = Color.Red;
                    LastNameFrame.BorderColor = Color.Red;
                    LastNameFrame.BackgroundColor = Color.LightGray;
                    NameErrorLabel.IsVisible = true;
                }
                else
                {
                    LastNameLabel.TextColor = Color.Black;
                    LastNameFrame.BorderColor = Color.FromHex("#CFCFCF");
                    LastNameFrame.BackgroundColor = Color.Transparent;
                    NameErrorLabel.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// With an empty message the field still turns red, but PasswordErrorLabel keeps whatever
        /// visibility and text it had before. Passing false always hides the label.
        /// </summary>
        void ShowPasswordErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    PasswordLabel.TextColor = Color.Red;
                    PasswordFrame.BorderColor = Color.Red;
                    PasswordFrame.BackgroundColor = Color.LightGray;
                    if (!string.IsNullOrEmpty(message))
                    {
                        PasswordErrorLabel.IsVisible = true;
                        PasswordErrorLabel.Text = message;
                    }
                }
                else
                {
                    PasswordErrorLabel.IsVisible = false;
                    PasswordLabel.TextColor = Color.Black;
                    PasswordFrame.BorderColor = Color.FromHex("#CFCFCF");
                    PasswordFrame.BackgroundColor = Color.Transparent;
                }
            });
        }

        /// <summary>
        /// Works the same way as ShowPasswordErrorState, but for the confirmation field and its own
        /// error label.
        /// </summary>
        void ShowVerifyPasswordErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    VerifyPasswordLabel.TextColor = Color.Red;
                    VerifyPasswordFrame.BorderColor = Color.Red;
                    VerifyPasswordFrame.BackgroundColor = Color.LightGray;
                    if (!string.IsNullOrEmpty(message))
                    {
                        VerifyPasswordErrorLabel.IsVisible = true;
                        VerifyPasswordErrorLabel.Text = message;
                    }
                }
                else
                {
                    VerifyPasswordErrorLabel.IsVisible = false;
                    VerifyPasswordLabel.TextColor = Color.Black;
                    VerifyPasswordFrame.BorderColor = Color.FromHex("#CFCFCF");
                    VerifyPasswordFrame.BackgroundColor = Color.Transparent;
                }
            });
        }
        
        /// <summary>
        /// Only the error label changes here; the checkbox itself is never recoloured.
        /// </summary>
        void ShowTOSErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        TOSErrorLabel.IsVisible = true;
                        TOSErrorLabel.Text = message;
                    }
                }
                else
                {
                    TOSErrorLabel.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Only exceptions thrown while queuing the callback are caught here. Calling this twice
        /// before clearing replaces the stored dialog, so the first one is no longer tracked.
        /// </summary>
        void ShowLoadingSpinner(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    loadingSpinner = UserDialogs.Instance.Loading(message);
                    loadingSpinner.Show();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Hides, disposes and nulls the dialog on the main thread, so a repeat call finds null and
        /// does nothing.
        /// </summary>
        void ClearLoadingSpinner()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (loadingSpinner != null)
                    {
                        loadingSpinner.Hide();
                        loadingSpinner.Dispose();
                        loadingSpinner = null;
                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only changes colours: the button stays tappable, and the click handler does its own
        /// checks.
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

        #endregion

        #region Event Handlers

        /// <summary>
        /// Clears this field's error as soon as the user returns to it, then scrolls so
        /// PositionHeaderLayout sits at the top of ScrollViewLayout.
        /// </summary>
        async void FirstNameEntry_Focused(System.Object sender, FocusEventArgs e)
        {
            ShowFirstNameErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// The Completed handlers move focus in form order: first name, last name, password,
        /// confirmation.
        /// </summary>
        void FirstNameEntry_Completed(System.Object sender, EventArgs e)
        {
            LastNameEntry.Focus();
        }

        /// <summary>
        /// The event is sent only once the field holds text, and only the first time.
        /// </summary>
        void FirstNameEntry_Unfocused(System.Object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FirstNameEntry.Text) && !_firstNameTracked)
            {
                _eventTrackingService.TrackSignupFirstNameField();
                _firstNameTracked = true;
            }
        }

        void LastNameEntry_Completed(System.Object sender, EventArgs e)
        {
            PasswordEntry.Focus();
        }

        async void LastNameEntry_Focused(System.Object sender, FocusEventArgs e)
        {
            ShowLastNameErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        void LastNameEntry_Unfocused(System.Object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(LastNameEntry.Text) && !_lastNameTracked)
            {
                _eventTrackingService.TrackSignupLastNameField();
                _lastNameTracked = true;
            }
        }

        void PasswordEntry_Completed(System.Object sender, EventArgs e)
        {
            VerifyPasswordEntry.Focus();
        }

        async void PasswordEntry_Focused(System.Object sender, FocusEventArgs e)
        {
            ShowPasswordErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// Checks password rules on leaving the field. The match check runs only when the
        /// confirmation has non-whitespace text, so no mismatch error shows before the user has
        /// typed it.
        /// </summary>
        void PasswordEntry_Unfocused(System.Object sender, FocusEventArgs e)
        {
            ValidatePassword();
            if (!string.IsNullOrWhiteSpace(VerifyPasswordEntry.Text))
            {
                ValidatePasswordsMatch();
            }
        }

        /// <summary>
        /// Always runs the match check. Leaving the confirmation empty while a password exists
        /// therefore shows "Passwords do not match."
        /// </summary>
        void VerifyPasswordEntry_Unfocused(System.Object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(VerifyPasswordEntry.Text) && !_verifyPasswordTracked)
            {
                _eventTrackingService.TrackSignupVerifyPasswordField();
                _verifyPasswordTracked = true;
            }
            ValidatePasswordsMatch();
        }

        async void VerifyPasswordEntry_Focused(System.Object sender, FocusEventArgs e)
        {
            ShowVerifyPasswordErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// All four TextChanged handlers only refresh the button appearance; they never show field
        /// errors.
        /// </summary>
        void FirstNameEntry_TextChanged(System.Object sender, TextChangedEventArgs e)
        {
            PerformValidation();
        }

        void LastNameEntry_TextChanged(System.Object sender, TextChangedEventArgs e)
        {
            PerformValidation();
        }

        void PasswordEntry_TextChanged(System.Object sender, TextChangedEventArgs e)
        {
            PerformValidation();
        }

        void VerifyPasswordEntry_TextChanged(System.Object sender, TextChangedEventArgs e)
        {
            PerformValidation();
        }

        /// <summary>
        /// Clears the stored token and user id before returning to the root page. PopToRootAsync is
        /// not awaited.
        /// </summary>
        void BackButton_Clicked(System.Object sender, EventArgs e)
        {
            AppSettings.AuthToken = string.Empty;
            AppSettings.UserID = 0;
            Navigation.PopToRootAsync();
        }

        void CancelButton_Clicked(Object sender, EventArgs e)
        {
            AppSettings.AuthToken = string.Empty;
            AppSettings.UserID = 0;
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Every check runs rather than stopping at the first failure, so all failing fields are
        /// flagged together. When several password checks fail, each queued call overwrites
        /// PasswordErrorLabel.Text, so the message from the last failing check is the one left on
        /// screen. The terms checkbox is not checked here; its value goes in the request and a
        /// server refusal is handled in CreateAccount.
        /// </summary>
        async void CreateAccountButton_Clicked(Object sender, EventArgs e)
        {
            try
            {
                string firstName = FirstNameEntry.Text?.Trim();
                string lastName = LastNameEntry.Text?.Trim();
                string password = PasswordEntry.Text?.Trim();
                string verifyPassword = VerifyPasswordEntry.Text?.Trim();
                bool encounteredError = false;

                if (!AppCommonHelper.ValidateString(firstName, 1))
                {
                    ShowFirstNameErrorState(true);
                    encounteredError = true;
                }

                if (!AppCommonHelper.ValidateString(lastName, 1))
                {
                    ShowLastNameErrorState(true);
                    encounteredError = true;
                }
                

                if (!CommonHelper.ContainsSpecial(password))
                {
                    ShowPasswordErrorState(true, "Password must contain 1 special character.");
                    encounteredError = true;
                }

                if (!AppCommonHelper.ValidateString(password, 8))
                {
                    ShowPasswordErrorState(true, "Password must be at least 8 characters long.");
                    encounteredError = true;
                }

                if (!CommonHelper.IsValidPassword(password))
                {
                    ShowPasswordErrorState(true, "Password must contain 1 special character, 1 character and 1 number.");
                    encounteredError = true;
                }

                // ValidatePasswordsMatch shows or clears the confirmation error itself, so only
                // the flag is needed here.
                if (!ValidatePasswordsMatch())
                {
                    encounteredError = true;
                }

                if (encounteredError)
                {
                    return;
                }
                
                var request = new CreateAccountRequest
                {
                    AppId = "App",
                    FirstName = firstName,
                    LastName = lastName,
                    Password = password,
                    PendingSignupGuid = PendingSignupShortGuid,
                    Code = VerificationCode,
                    TermsOfServiceAgreed = TOSCheckbox.IsChecked
                };
                
                // Converts the device time zone's IANA id into the Windows id the request carries.
                // TimeZoneConverter throws when no mapping exists; the catch below then reports it
                // and no request is sent.
                var tzId = TZConvert.IanaToWindows(App.GetTimeZoneInfo().Id);
                request.WindowsTimeZoneId = tzId;

                await CreateAccount(request);
            }
            catch (Exception ex)
            {
                // Failures are reported to Raygun and swallowed, so the user gets no message from
                // this handler.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows a spinner with an empty message during the API call and clears it in both the
        /// success and exception paths. On success it saves the token, user id, email and logged-in
        /// flag, identifies the user, records the three consent categories and agree-and-continue,
        /// then pushes AddMFAPage in CreateAccount mode.
        /// </summary>
        async Task CreateAccount(CreateAccountRequest request)
        {
            try
            {
                ShowLoadingSpinner("");
                var result = await _signUpApiService.CreateAccountAsync(request);
                ClearLoadingSpinner();

                if (result.Success)
                {
                    AppSettings.AuthToken = result.AuthToken;
                    AppSettings.UserID = result.UserID;
                    AppSettings.Username = result.Email;
                    AppSettings.LoggedIn = true;
					_eventTrackingService.Identify(false);
                    
                    _eventTrackingService.TrackConsent(ConsentEventCategories.Email);
                    _eventTrackingService.TrackConsent(ConsentEventCategories.ReleasesAndUpdates);
                    _eventTrackingService.TrackConsent(ConsentEventCategories.Webinars);
                    _eventTrackingService.TrackSignupAgreeAndContinue();
                    
                    await PushNavigationPage(new AddMFAPage(AddMfaFromPageType.CreateAccount, ""), false, false);
                }
                else
                {
                    // A missing terms agreement is shown inline under the checkbox. Any other
                    // error code shows the server's message in an alert.
                    if (result.ErrorCode == CreateAccountError.TOSAgreeRequired)
                    {
                        ShowTOSErrorState(true, "You must agree to the Terms of Service to continue.");
                    }
                    else
                    {
                        ShowErrorAlert("An error has occurred", result.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // The spinner is cleared here too, because an exception thrown by the API call
                // skips the ClearLoadingSpinner call above.
                RaygunHelper.SendInBackground(ex);
                ClearLoadingSpinner();
            }
        }
        
        /// <summary>
        /// Checks the untrimmed Entry text and never compares the two passwords or calls
        /// IsValidPassword. A highlighted button therefore does not guarantee that
        /// CreateAccountButton_Clicked will accept the form.
        /// </summary>
        bool PerformValidation()
        {
            bool validated = true;
            //validate first name
            if (!AppCommonHelper.ValidateString(FirstNameEntry.Text, 1))
            {
                validated = false;
            }

            //validate last name
            if (!AppCommonHelper.ValidateString(LastNameEntry.Text, 1))
            {
                validated = false;
            }

            //validate password
            if (!AppCommonHelper.ValidateString(PasswordEntry.Text, 8))
            {
                validated = false;
            }

            //validate password complexity
            if (!CommonHelper.ContainsSpecial(PasswordEntry.Text))
            {
                validated = false;
            }

            //validate verify password
            if (!AppCommonHelper.ValidateString(VerifyPasswordEntry.Text, 8))
            {
                validated = false;
            }

            //validate verify password complexity
            if (!CommonHelper.ContainsSpecial(VerifyPasswordEntry.Text))
            {
                validated = false;
            }


            //validate agreed to tos
            if (!TOSCheckbox.IsChecked)
            {
                validated = false;
            }
            SetCreateAccountButtonAppearance(validated);
            return validated;
        }

        /// <summary>
        /// Both empty returns false without showing an error. Password "abc1!" with confirmation
        /// "abc1! " matches after trimming and clears the error. A filled password with an empty
        /// confirmation fails Equals(null) and shows the mismatch message.
        /// </summary>
        bool ValidatePasswordsMatch()
        {
            string password = PasswordEntry.Text?.Trim();
            string verifyPassword = VerifyPasswordEntry.Text?.Trim();
            if (string.IsNullOrEmpty(password) && string.IsNullOrEmpty(verifyPassword))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(password) && password.Equals(verifyPassword))
            {
                ShowVerifyPasswordErrorState(false);
                return true;
            }
            ShowVerifyPasswordErrorState(true, "Passwords do not match.");
            return false;
        }

        /// <summary>
        /// An empty password returns false silently. A passing password does not clear an earlier
        /// error state, because the Focused handler does that. The analytics event fires only after
        /// the first password that passes.
        /// </summary>
        bool ValidatePassword()
        {
            if (string.IsNullOrEmpty(PasswordEntry.Text))
            {
                return false;
            }

            if (!CommonHelper.IsValidPassword(PasswordEntry.Text))
            {
                ShowPasswordErrorState(true, "Password must contain 1 special character, 1 character and 1 number.");
                return false;
            }

            if (!_passwordTracked)
            {
                _eventTrackingService.TrackSignupPasswordField();
                _passwordTracked = true;
            }
            return true;
        }

        /// <summary>
        /// Checking the box hides the terms error and tracks the first agreement; unchecking shows
        /// no error. Both paths refresh the button.
        /// </summary>
        void TOSCheckbox_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                ShowTOSErrorState(false);
                if (!_agreeAndContinueTracked)
                {
                    _eventTrackingService.TrackSignupAgreeBox();
                    _agreeAndContinueTracked = true;
                }
            }
            PerformValidation();
        }

        /// <summary>
        /// Toggling IsChecked raises CheckedChanged, so tapping the surrounding layout runs the
        /// same logic as tapping the box.
        /// </summary>
        void TOSLayoutTapped(System.Object sender, EventArgs e)
        {
            TOSCheckbox.IsChecked = !TOSCheckbox.IsChecked;
        }

        /// <summary>
        /// iOS opens the link through the IAttachmentDownloader service; other platforms use
        /// Xamarin.Essentials Browser. A malformed link makes new Uri throw, and the catch reports
        /// it.
        /// </summary>
        async void ViewTOSLayoutTapped(System.Object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
                    return;
                }
                await Browser.OpenAsync(new Uri(AppSettings.TermsOfServiceLinkApp));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Follows the same platform split and error reporting as ViewTOSLayoutTapped, using the
        /// privacy policy link.
        /// </summary>
        async void PrivacyPolicyTapped(System.Object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
                    return;
                }
                await Browser.OpenAsync(new Uri(AppSettings.PrivacyPolicyLinkApp));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
    }
}
