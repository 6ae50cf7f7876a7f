/*
 * Runs the signup form for a pending signup, identified by the short guid and verification code
 * passed to the constructor. The form has two sections: ContinueButton moves from the name section
 * to the password section, and IconBackButton moves back. Text, focus and checkbox handlers keep
 * the Continue and Next buttons enabled or disabled, show or clear field errors, and send one-time
 * tracking events guarded by the boolean flags. CreateAccountButton_Clicked validates every field,
 * builds a CreateAccountRequest with a Windows time zone id and hands it to CreateAccount.
 * CreateAccount calls the signup API, then logs in, records consents and opens step two, or shows
 * the server's error. UI changes are posted to the main thread.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Models.EventTracking.Consent;

namespace JaltaRix.Rebrand.Login;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateAccountPage : BasePage
{
    /// <summary>
    /// Holds at most one loading dialog. ShowLoadingSpinner replaces it, and ClearLoadingSpinner
    /// disposes it and sets it back to null.
    /// </summary>
    private IProgressDialog loadingSpinner;
    private IAdjustService _adjustService;
    private readonly SignUpApiService _signUpApiService;
    private readonly LoginManager _loginManager;

    /// <summary>
    /// One flag per tracking event, so each event is sent at most once for the life of this page
    /// instance. Nothing resets the flags.
    /// </summary>
    private bool _firstNameTracked = false;
    private bool _lastNameTracked = false;
    private bool _passwordTracked = false;
    private bool _verifyPasswordTracked = false;
    private bool _checkboxTracked = false;
    private bool _agreeAndContinueTracked = false;

    /// <summary>
    /// Set once in the constructor and copied into the CreateAccountRequest as PendingSignupGuid
    /// and Code.
    /// </summary>
    private string PendingSignupShortGuid { get; set; }
    private string VerificationCode { get; set; }

    public CreateAccountPage(
        string shortGuid,
        string verificationCode) : base(true, true, false, false)
    {
        // The services are resolved before InitializeComponent, so they already exist when
        // XAML-wired handlers can first fire.
        _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
        _loginManager = Startup.ServiceProvider.GetService<LoginManager>();

        InitializeComponent();
        PendingSignupShortGuid = shortGuid;
        VerificationCode = verificationCode;

        //iOS specific
        if (Device.RuntimePlatform == Device.iOS)
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

        _adjustService = DependencyService.Get<IAdjustService>();
    }

    /// <summary>
    /// Posted to the main thread because callers include async continuations. The label and the
    /// entry's visual state are switched together so they never disagree.
    /// </summary>
    private void ShowFirstNameErrorState(bool value)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            FirstNameErrorLabel.IsVisible = value;

            if (value)
            {
                FirstNameEntry.SetInvalidState();
            }
            else
            {
                FirstNameEntry.SetValidState();
            }
        });
    }

    private void ShowLastNameErrorState(bool value)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            LastNameErrorLabel.IsVisible = value;

            if (value)
            {
                LastNameEntry.SetInvalidState();
            }
            else
            {
                LastNameEntry.SetValidState();
            }
        });
    }

    /// <summary>
    /// The message defaults to empty, so clearing the error also blanks the label text. The entry
    /// gets an empty message, so only the label shows the text.
    /// </summary>
    private void ShowPasswordErrorState(bool value, string message = "")
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            PasswordErrorLabel.IsVisible = value;
            PasswordErrorLabel.Text = message;

            if (value)
            {
                PasswordEntry.SetInvalidState("");
            }
            else
            {
                PasswordEntry.SetValidState();
            }
        });
    }

    private void ShowVerifyPasswordErrorState(bool value, string message = "")
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            ConfirmPasswordErrorLabel.IsVisible = value;
            ConfirmPasswordErrorLabel.Text = message;

            if (value)
            {
                ConfirmPasswordEntry.SetInvalidState("");
            }
            else
            {
                ConfirmPasswordEntry.SetValidState();
            }
        });
    }

    /// <summary>
    /// The checkbox has no valid or invalid styling, so only the label is toggled.
    /// </summary>
    private void ShowTOSErrorState(bool value, string message = "")
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            TOSErrorLabel.IsVisible = value;
            TOSErrorLabel.Text = message;
        });
    }

    /// <summary>
    /// Hides and disposes any previous dialog before opening a new one, so repeated calls never
    /// stack spinners. Exceptions from posting the action are swallowed.
    /// </summary>
    private void ShowLoadingSpinner(string message)
    {
        try
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                loadingSpinner?.Hide();
                loadingSpinner?.Dispose();
                loadingSpinner = UserDialogs.Instance.Loading(message);
                loadingSpinner.Show();
            });
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Does nothing when no spinner is held, so error paths can call it unconditionally.
    /// </summary>
    private void ClearLoadingSpinner()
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
        catch (Exception) { }
    }

    #region Events

    /// <summary>
    /// The Completed handlers chain focus through first name, last name, password and confirm
    /// password.
    /// </summary>
    private void FirstNameEntry_Completed()
    {
        LastNameEntry.Focus();
    }

    private void LastNameEntry_Completed()
    {
        PasswordEntry.Focus();
    }

    private void PasswordEntry_Completed()
    {
        ConfirmPasswordEntry.Focus();
    }

    /// <summary>
    /// Focusing any field hides the footer buttons and clears that field's error. The matching
    /// Unfocused handler shows the footer again.
    /// </summary>
    private void FirstNameEntry_Focused()
    {
        SetCtasVisible(false);
        ShowFirstNameErrorState(false);
    }

    private void LastNameEntry_Focused()
    {
        SetCtasVisible(false);
        ShowLastNameErrorState(false);
    }

    private void PasswordEntry_Focused()
    {
        SetCtasVisible(false);
        ShowPasswordErrorState(false);
    }

    private void VerifyPasswordEntry_Focused()
    {
        SetCtasVisible(false);
        ShowVerifyPasswordErrorState(false);
    }

    /// <summary>
    /// Checks the password's composition when the user leaves the field. The match check runs only
    /// once the confirm field has non-whitespace text, so no mismatch is reported before the user
    /// has typed a confirmation.
    /// </summary>
    private void PasswordEntry_Unfocused()
    {
        SetCtasVisible(true);
        ValidatePassword();
        if (!string.IsNullOrWhiteSpace(ConfirmPasswordEntry.HiddenEntryText))
        {
            ValidatePasswordsMatch();
        }
    }

    /// <summary>
    /// The tracking event needs a non-empty confirmation. The match check always runs, but when
    /// both fields are empty it returns false without showing an error.
    /// </summary>
    private void VerifyPasswordEntry_Unfocused()
    {
        SetCtasVisible(true);
        if (!string.IsNullOrEmpty(ConfirmPasswordEntry.HiddenEntryText))
        {
            if (!_verifyPasswordTracked)
            {
                _eventTrackingService.TrackSignupVerifyPasswordField();
                _verifyPasswordTracked = true;
            }
        }
        ValidatePasswordsMatch();
    }

    /// <summary>
    /// The TextChanged handlers only recompute button enablement. They never show error labels.
    /// </summary>
    private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        NameEntriesAndTOSAreValid();
    }

    private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        NameEntriesAndTOSAreValid();
    }

    private void PasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        PasswordEntriesAreValid();
    }

    private void VerifyPasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        PasswordEntriesAreValid();
    }

    /// <summary>
    /// Clears the stored auth token and user id before returning to the root page. The pop is not
    /// awaited.
    /// </summary>
    private void BackButton_Clicked(object sender, EventArgs e)
    {
        AppSettings.AuthToken = string.Empty;
        AppSettings.UserID = 0;
        Navigation.PopToRootAsync();
    }

    private void CancelButton_Clicked(object sender, EventArgs e)
    {
        AppSettings.AuthToken = string.Empty;
        AppSettings.UserID = 0;

        Navigation.PopToRootAsync();
    }

    /// <summary>
    /// This is an async void handler, so any exception is caught and reported here, because no
    /// caller can observe it. Values are trimmed before they are validated and sent.
    /// </summary>
    private async void CreateAccountButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            var firstName = FirstNameEntry.Text?.Trim();
            var lastName = LastNameEntry.Text?.Trim();
            var password = PasswordEntry.HiddenEntryText?.Trim();
            var verifyPassword = ConfirmPasswordEntry.HiddenEntryText?.Trim();

            bool hasError = false;

            // There is no early return, so every failing field shows its error at once. The three
            // password checks share one label, and the last failing check's message wins. For
            // example, "abc" fails all three and ends up showing the composition message.
            if (!AppCommonHelper.ValidateString(firstName, 1))
            {
                ShowFirstNameErrorState(true);
                hasError = true;
            }
            if (!AppCommonHelper.ValidateString(lastName, 1))
            {
                ShowLastNameErrorState(true);
                hasError = true;
            }
            if (!CommonHelper.ContainsSpecial(password))
            {
                ShowPasswordErrorState(true, "Password must contain 1 special character.");
                hasError = true;
            }
            if (!AppCommonHelper.ValidateString(password, 10))
            {
                ShowPasswordErrorState(true, "Password must be at least 10 characters long.");
                hasError = true;
            }
            if (!CommonHelper.IsValidPassword(password))
            {
                ShowPasswordErrorState(true, "Password must contain 1 special character, 1 character and 1 number.");
                hasError = true;
            }
            // ValidatePasswordsMatch shows its own error state, so only the flag is set here.
            if (!ValidatePasswordsMatch())
            {
                hasError = true;
            }
            if (hasError)
            {
                return;
            }

            // The checkbox value is sent as it is. An unchecked box comes back from the server as
            // TermsOfServiceNotAccepted and is handled in CreateAccount.
            var request = new CreateAccountRequest
            {
                AppId = "App",
                FirstName = firstName,
                LastName = lastName,
                Password = password,
                PendingSignupGuid = PendingSignupShortGuid,
                Code = VerificationCode,
                TermsOfServiceAgreed = TermsOfServiceCheckBox.IsChecked
            };

            // Converts the device's IANA zone to a Windows id, for example "America/New_York" to
            // "Eastern Standard Time". A conversion failure throws and is reported by the catch
            // below.
            string windowsTimeZoneId =
                TimeZoneConverter.TZConvert.IanaToWindows(App.GetTimeZoneInfo().Id);

            request.WindowsTimeZoneId = windowsTimeZoneId;

            await CreateAccount(request);
        }
        catch (Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }

    /// <summary>
    /// The spinner covers only the API call. It is cleared before the outcome is checked, so it is
    /// gone before the login flow or any error display.
    /// </summary>
    private async Task CreateAccount(CreateAccountRequest request)
    {
        try
        {
            ShowLoadingSpinner("");

            var result = await _signUpApiService.CreateAccountAsync(request);
            ClearLoadingSpinner();
            if (result.Success)
            {
                // Logs in with the email address the server returned, because this page never asks
                // for one, together with the password from the request.
                var response = await _loginManager.CreateAndValidateLoginRequestAsync(result.Email, request.Password);
                await _loginManager.DoCreateAccountLoginFlowAsync();

                // The order is: after login, identify the user, record the three consent
                // categories, send the agree-and-continue event, then open step two.
                _eventTrackingService.Identify(false);
                _eventTrackingService.TrackConsent(ConsentEventCategories.Email);
                _eventTrackingService.TrackConsent(ConsentEventCategories.ReleasesAndUpdates);
                _eventTrackingService.TrackConsent(ConsentEventCategories.Webinars);

                _eventTrackingService.TrackSignupAgreeAndContinue();
                await PushPageAsync(new CreateAccountPageStepTwo(""));
            }
            else
            {
                // A terms-of-service rejection is shown inline under the checkbox. Any other
                // failure appears in an alert with the server's message.
                if (result.ErrorCode == CreateAccountError.TermsOfServiceNotAccepted)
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
            // The spinner is cleared here too, because an exception thrown before the call on the
            // success path returns would leave it showing.
            RaygunHelper.SendInBackground(ex);
            ClearLoadingSpinner();
        }
    }

    /// <summary>
    /// Uses the untrimmed text. Along with returning the result, it sets ContinueButton.IsEnabled.
    /// The text, checkbox and Continue handlers all call it.
    /// </summary>
    private bool NameEntriesAndTOSAreValid()
    {
        bool isValid = true;
        if (!AppCommonHelper.ValidateString(FirstNameEntry.Text, 1))
        {
            isValid = false;
        }
        if (!AppCommonHelper.ValidateString(LastNameEntry.Text, 1))
        {
            isValid = false;
        }
        if (!TermsOfServiceCheckBox.IsChecked)
        {
            isValid = false;
        }

        ContinueButton.IsEnabled = isValid;
        return isValid;
    }

    /// <summary>
    /// Both entries need ValidateString with length 8 and a special character. The two values are
    /// not compared here. The result drives NextButton.IsEnabled.
    /// </summary>
    private bool PasswordEntriesAreValid()
    {
        bool isValid = true;
        if (!AppCommonHelper.ValidateString(PasswordEntry.HiddenEntryText, 8))
        {
            isValid = false;
        }
        if (!CommonHelper.ContainsSpecial(PasswordEntry.HiddenEntryText))
        {
            isValid = false;
        }
        if (!AppCommonHelper.ValidateString(ConfirmPasswordEntry.HiddenEntryText, 8))
        {
            isValid = false;
        }
        if (!CommonHelper.ContainsSpecial(ConfirmPasswordEntry.HiddenEntryText))
        {
            isValid = false;
        }

        NextButton.IsEnabled = isValid;
        return isValid;
    }

    /// <summary>
    /// The values are trimmed and compared ordinally, so case matters. Both empty returns false
    /// with no error shown. A non-empty, equal pair clears the error. Any other pair, for example
    /// "abc" and "", shows "Passwords do not match."
    /// </summary>
    private bool ValidatePasswordsMatch()
    {
        var password = PasswordEntry.HiddenEntryText?.Trim();
        var verifyPassword = ConfirmPasswordEntry.HiddenEntryText?.Trim();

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
    /// An empty field returns false without showing an error, so a skipped field is left untouched.
    /// The tracking event fires the first time a password passes.
    /// </summary>
    private bool ValidatePassword()
    {
        var password = PasswordEntry.HiddenEntryText;

        if (string.IsNullOrEmpty(password))
        {
            return false;
        }

        if (!CommonHelper.IsValidPassword(password))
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
    /// Checking the box clears the terms error and tracks the first check. Unchecking shows no
    /// error. Either way, Continue is re-evaluated.
    /// </summary>
    private void TOSCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (e.Value)
        {
            ShowTOSErrorState(false);

            if(!_agreeAndContinueTracked)
            {
                _eventTrackingService.TrackSignupAgreeBox();
                _agreeAndContinueTracked = true;
            }
        }
        NameEntriesAndTOSAreValid();
    }

    /// <summary>
    /// Toggling IsChecked raises the checkbox's CheckedChanged event, so tapping the surrounding
    /// layout runs the same tracking and validation as tapping the box.
    /// </summary>
    private void TOSLayoutTapped(object sender, EventArgs e)
    {
        TermsOfServiceCheckBox.IsChecked = !TermsOfServiceCheckBox.IsChecked;
    }

    /// <summary>
    /// A bad link or a browser failure is reported rather than thrown, because this is an async
    /// void handler.
    /// </summary>
    private async void ViewTOSLayoutTapped(object sender, EventArgs e)
    {
        try
        {
            await Browser.OpenAsync(new Uri(AppSettings.TermsOfServiceLinkApp));
        }
        catch (Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }

    private async void PrivacyPolicyTapped(object sender, EventArgs e)
    {
        try
        {
            await Browser.OpenAsync(new Uri(AppSettings.PrivacyPolicyLinkApp));
        }
        catch(Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }

    /// <summary>
    /// Sends the first-name tracking event the first time the user leaves the field with text in
    /// it.
    /// </summary>
    private void FirstNameEntry_Unfocused()
    {
        SetCtasVisible(true);
        if (!string.IsNullOrEmpty(FirstNameEntry.Text))
        {
            if (!_firstNameTracked)
            {
                _eventTrackingService.TrackSignupFirstNameField();
                _firstNameTracked = true;
            }
        }
    }

    private void LastNameEntry_Unfocused()
    {
        SetCtasVisible(true);
        if (!string.IsNullOrEmpty(LastNameEntry.Text))
        {
            if (!_lastNameTracked)
            {
                _eventTrackingService.TrackSignupLastNameField();
                _lastNameTracked = true;
            }
        }
    }

    /// <summary>
    /// LayoutFooter holds the calls to action. It is hidden while a field has focus, presumably so
    /// the keyboard has room.
    /// </summary>
    private void SetCtasVisible(bool value)
    {
        Device.BeginInvokeOnMainThread(() => { LayoutFooter.IsVisible = value; });
    }

    private async void SignIntoExistingAccount(object sender, EventArgs e)
    {
        await PushPageAsync(new LoginPage());
    }

    /// <summary>
    /// Only re-evaluates whether Continue is enabled.
    /// </summary>
    private void TermsOfServiceCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        NameEntriesAndTOSAreValid();
    }

    /// <summary>
    /// Only checks for non-whitespace text. No button state is changed.
    /// </summary>
    public bool IsFirstNameValid()
    {
        return !string.IsNullOrWhiteSpace(FirstNameEntry.Text);
    }

    public bool IsLastNameValid()
    {
        return !string.IsNullOrWhiteSpace(LastNameEntry.Text);
    }

    #endregion

    /// <summary>
    /// Validates again on the main thread before switching sections, so a stale enabled button
    /// cannot skip the name checks.
    /// </summary>
    private async void ContinueButton_Clicked(object sender, EventArgs e)
    {
        Device.BeginInvokeOnMainThread(() => 
        {
            if (NameEntriesAndTOSAreValid())
            {
                LayoutNameEntry.IsVisible = false;
                LayoutPasswordEntry.IsVisible = true;

                IconBackButton.IsVisible = true;
                HeaderSpacer.IsVisible = true;
            }
        });
    }

    /// <summary>
    /// Acts only while the password section is showing and undoes Continue's switch. Text already
    /// entered stays in the entries, because only visibility changes.
    /// </summary>
    private async void IconBackButton_SVGIconClickedEvent(object sender, EventArgs e)
    {
        if (LayoutPasswordEntry.IsVisible)
        {  
            LayoutPasswordEntry.IsVisible = false;
            LayoutNameEntry.IsVisible = true;

            IconBackButton.IsVisible = false;
            HeaderSpacer.IsVisible = false;
        }
    }
}
