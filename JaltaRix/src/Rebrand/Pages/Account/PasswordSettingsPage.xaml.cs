/*
 * Lets a user change their password through three hidden entry fields (current, new and confirm),
 * which are checked as the user types and again when Update is tapped. Only a form that passes
 * every check is sent to the account API service. Each TextChanged handler first enables or
 * disables the Update button by whether all three fields are filled, and may then disable it again
 * while marking a field with an error label and border. On success the returned tokens replace
 * those kept in Data.AppSettings, and server error codes map to inline errors or alerts.
 */
using System;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordSettingsPage : BaseSubPage
    {
        private readonly Services.Api.MyAccountApiService _myAccountApiService;
        public bool IsErrorVisible { get; set; }

        /// <summary>
        /// When hideFooter is true the footer is hidden and AttachNavigation is skipped, so neither
        /// PageHeader nor PageFooter is wired to navigation; only the else branch attaches them.
        /// </summary>
        public PasswordSettingsPage( bool hideFooter = false) : base(true, false)
        {
            InitializeComponent();
            if(hideFooter)
                PageFooter.IsVisible = false;
            else
            AttachNavigation(PageHeader, PageFooter);
            // The service is resolved from the app-wide provider after InitializeComponent, so the
            // XAML controls exist before any handler can call it.
            _myAccountApiService = Startup.ServiceProvider.GetService<Services.Api.MyAccountApiService>();
        }

        #region Events

        /// <summary>
        /// Runs the same rule chain as the TextChanged handlers, in a fixed order where the first
        /// failing check wins and shows its error. Only a form that passes every rule reaches the
        /// API call.
        /// </summary>
        private async void UpdateButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog loading = null;
            try
            {
                // If any field is empty nothing happens at all: no error is shown and no request
                // is made.
                if (!string.IsNullOrEmpty(CurrentPassword.HiddenEntryText) && !string.IsNullOrEmpty(NewPasswordTwo.HiddenEntryText) && !string.IsNullOrEmpty(NewPassword.HiddenEntryText))
                {
                    // The match check runs before the strength rules. For example, new "abc" with
                    // confirm "abd" shows only the mismatch error, even though "abc" might also
                    // fail the strength checks.
                    if (NewPassword.HiddenEntryText != NewPasswordTwo.HiddenEntryText)
                    {
                        ConfirmNewPasswordErrorLabel.Text = "Passwords do not match.";
                        NewPasswordTwo.BorderColor = Color.FromHex("#d90000");
                        ConfirmNewPasswordErrorLabel.IsVisible = true;
                        UpdateButton.IsEnabled = false;
                    }
                    else if (!ALRITRA.Core.Helpers.CommonHelper.ContainsSpecial(NewPassword.HiddenEntryText))
                    {
                        SetNewPasswordErrorState("Password does not meet the requirements.");
                    }
                    else if (!AppCommonHelper.ValidateString(NewPassword.HiddenEntryText, 10))
                    {
                        SetNewPasswordErrorState("Password does not meet the requirements.");
                    }
                    else if (!ALRITRA.Core.Helpers.CommonHelper.IsValidPassword(NewPassword.HiddenEntryText))
                    {
                        SetNewPasswordErrorState("Password does not meet the requirements.");
                    }
                    else if (NewPassword.HiddenEntryText == CurrentPassword.HiddenEntryText)
                    {
                        NewPasswordErrorLabel.Text = "New password cannot be the same as your current password";
                        NewPassword.BorderColor = Color.FromHex("#d90000");
                        NewPasswordErrorLabel.IsVisible = true;
                        UpdateButton.IsEnabled = false;
                    }
                    else
                    {
                        // The loading dialog is created only here, so on validation-failure paths
                        // loading stays null and the finally block's null-conditional Hide does
                        // nothing.
                        loading = UserDialogs.Instance.Loading("");

                        // The current auth token and biometric flag travel with the request; the
                        // flag decides whether the response is expected to carry a new biometric
                        // token.
                        var result = await _myAccountApiService.ChangePasswordAsync(new ChangePasswordParamV3()
                        {
                            CurrentPassword = CurrentPassword.HiddenEntryText,
                            NewPassword = NewPassword.HiddenEntryText,
                            AuthToken = Data.AppSettings.AuthToken,
                            UsesBiometric = Data.AppSettings.BiometricsEnabled
                        });

                        if (result.Success)
                        {
                            loading.Hide();

                            // The old tokens are overwritten right away so later API calls use the
                            // ones issued with the new password.
                            Data.AppSettings.AuthToken = result.NewAuthToken;
                            Data.AppSettings.RefreshToken = result.NewRefreshToken.Token;
                            // NewBiometricToken is read only when biometrics are enabled, which
                            // matches the UsesBiometric value sent in the request.
                            if (Data.AppSettings.BiometricsEnabled)
                            {
                                Data.AppSettings.BiometricToken = result.NewBiometricToken.Token;
                            }

                            await Xaml.Components.ToastBar.ShowAsync("Success! Password updated.", 3000);

                            // Disabling the button stops the same change from being resubmitted
                            // until a field is edited again, which re-runs the enable check.
                            UpdateButton.IsEnabled = false;
                        }
                        else
                        {
                            switch (result.ErrorCode)
                            {
                                case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.GenericError:
                                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "An unknown error has occurred. Please try again.");
                                    break;
                                // A wrong current password is shown inline on the current-password
                                // field instead of in an alert; the label's text is left as it is.
                                case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.OldPasswordInvaid:
                                    CurrentPasswordErrorLabel.IsVisible = true;
                                    CurrentPassword.BorderColor = Color.FromHex("#d90000");
                                    UpdateButton.IsEnabled = false;
                                    break;
                                case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.NewPasswordNotAllowed:
                                    await AlertHelper.DisplayAlertAsync(this, "An error has occurred", result.ErrorMessage);
                                    break;
                                default:
                                    await AlertHelper.DisplayAlertAsync(this, "An error has occurred", "An unknown error has occurred. Please try again.");
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the network call or from reading the result, is
                // reported to Raygun in the background, and the user sees a generic retry message.
                RaygunHelper.SendInBackground(ex);

                await AlertHelper.DisplayAlertAsync(this, "An error has occurred", "Please try again later.");
            }
            finally
            {
                // The finally block hides the dialog on every path that showed it, including after
                // an exception thrown mid-request.
                loading?.Hide();
            }
        }

        private void CurrentPassword_Completed()
        {
            NewPassword.Focus();
        }

        private void NewPassword_Completed()
        {
            NewPasswordTwo.Focus();
        }

        private void Close()
        {
            CurrentPassword.HiddenEntryText = "";
            NewPasswordTwo.HiddenEntryText = "";
            NewPassword.HiddenEntryText = "";
        }

        /// <summary>
        /// Clears the error state of all three fields, not just the one being edited, so typing in
        /// any field can hide an error shown on another.
        /// </summary>
        private void ResetErrorLabels()
        {

            CurrentPasswordErrorLabel.IsVisible = false;
            NewPasswordErrorLabel.IsVisible = false;
            ConfirmNewPasswordErrorLabel.IsVisible = false;
            CurrentPassword.BorderColor = Color.FromHex("#7a7b87");
            NewPassword.BorderColor = Color.FromHex("#7a7b87");
            NewPasswordTwo.BorderColor = Color.FromHex("#7a7b87");
        }

        /// <summary>
        /// Shows one message under the new-password field and disables Update. The three strength
        /// rules all pass the same text, so the user cannot tell which rule failed.
        /// </summary>
        private void SetNewPasswordErrorState(string error)
        {
            try
            {
                NewPasswordErrorLabel.IsVisible = true;
                NewPasswordErrorLabel.Text = error;
                NewPassword.BorderColor = Color.FromHex("#d90000");
                UpdateButton.IsEnabled = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns true only when all three entries are non-empty; any exception while reading them
        /// is reported and treated as not filled.
        /// </summary>
        private bool EntryFieldsFilled()
        {
			try
			{
                if (string.IsNullOrEmpty(CurrentPassword.HiddenEntryText) ||
                    string.IsNullOrEmpty(NewPassword.HiddenEntryText) ||
                    string.IsNullOrEmpty(NewPasswordTwo.HiddenEntryText))
                {
					return false;
                }
				else
				{
                    return true;
				}
			}
			catch (Exception ex)
			{
                RaygunHelper.SendInBackground(ex);
				return false;
			}
        }

        /// <summary>
        /// PopPageAsync is awaited inside try because this is an async void handler, so an
        /// exception thrown there would otherwise escape to the UI thread.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CurrentPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
			// The button is enabled from fill state before validation on purpose. A later error
			// branch can turn it off again, but swapping the order would re-enable it over an
			// error.
			if(EntryFieldsFilled())
			{
                UpdateButton.IsEnabled = true;
			}
			else
			{
                UpdateButton.IsEnabled = false;
			}

            // An empty current password clears every error rather than flagging the field.
            if (string.IsNullOrEmpty(CurrentPassword.HiddenEntryText))
            {
                ResetErrorLabels();
            }
            else if (CurrentPassword.HiddenEntryText == NewPassword.HiddenEntryText)
            {
                NewPasswordErrorLabel.IsVisible = true;
                NewPasswordErrorLabel.Text = "New password cannot be the same as your current password.";
                CurrentPassword.BorderColor = Color.FromHex("#d90000");
                NewPassword.BorderColor = Color.FromHex("#d90000");
                UpdateButton.IsEnabled = false;
            }
            else
            {
                ResetErrorLabels();
            }
        }

        private void NewPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryFieldsFilled())
            {
                UpdateButton.IsEnabled = true;
            }
            else
            {
                UpdateButton.IsEnabled = false;
            }

            // The strength rules are checked in the same order as in the Update handler, so the
            // live errors match what tapping Update would show.
            if (string.IsNullOrEmpty(NewPassword.HiddenEntryText))
            {
                ResetErrorLabels();
            }
            else if (!ALRITRA.Core.Helpers.CommonHelper.ContainsSpecial(NewPassword.HiddenEntryText))
            {
                SetNewPasswordErrorState("Password does not meet the requirements.");
            }
            else if (!AppCommonHelper.ValidateString(NewPassword.HiddenEntryText, 10))
            {
                SetNewPasswordErrorState("Password does not meet the requirements.");
            }
            else if (!ALRITRA.Core.Helpers.CommonHelper.IsValidPassword(NewPassword.HiddenEntryText))
            {
                SetNewPasswordErrorState("Password does not meet the requirements.");
            }
            else if (CurrentPassword.HiddenEntryText == NewPassword.HiddenEntryText)
            {
                SetNewPasswordErrorState("New password cannot be the same as your current password.");
                CurrentPassword.BorderColor = Color.FromHex("#d90000");
            }
            else
            {
                ResetErrorLabels();
            }
        }


        private void NewPasswordTwo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryFieldsFilled())
            {
                UpdateButton.IsEnabled = true;
            }
            else
            {
                UpdateButton.IsEnabled = false;
            }
            // The confirm field is compared only against the new password. Editing the new
            // password after the confirm field does not re-run this mismatch check; that happens
            // only here or on Update.
            if (string.IsNullOrEmpty(NewPasswordTwo.HiddenEntryText))
            {
                ResetErrorLabels();
            }
            else if (NewPasswordTwo.HiddenEntryText != NewPassword.HiddenEntryText)
            {
                ConfirmNewPasswordErrorLabel.IsVisible = true;
                ConfirmNewPasswordErrorLabel.Text = "Passwords do not match.";
                NewPasswordTwo.BorderColor = Color.FromHex("#d90000");
                UpdateButton.IsEnabled = false;
            }
            else
            {
                ResetErrorLabels();
            }
        }

        #endregion
    }
}
