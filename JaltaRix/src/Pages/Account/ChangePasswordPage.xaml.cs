/*
 * Lets a user change their password on a Xamarin.Forms page. The submit handler first checks the
 * three entry fields locally. If they pass, it sends the current and new password, the stored auth
 * token and the biometrics flag to the account API service. On success it stores the tokens that
 * come back in AppSettings. Failures appear as alerts, and unexpected exceptions are reported in
 * the background, while the Completed handlers move focus from one field to the next.
 */
using Acr.UserDialogs;
using System;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in both constructors, and used only by the submit
        /// handler.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;

        public bool IsErrorVisible { get; set; }

        /// <summary>
        /// Passing true hides the bottom navigation bar. A plain new ChangePasswordPage() binds to
        /// the parameterless constructor, because C# prefers the overload that needs no optional
        /// arguments.
        /// </summary>
        public ChangePasswordPage(bool hideNavigationBar = false)
        {
            InitializeComponent();

            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            On<iOS>().SetUseSafeArea(true);

            if (hideNavigationBar)
            {
                BottomBarNavigation.IsVisible = false;
            }
        }

        /// <summary>
        /// Does the same setup as the other constructor but always leaves the bottom bar visible.
        /// </summary>
        public ChangePasswordPage()
        {
            InitializeComponent();

            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            On<iOS>().SetUseSafeArea(true);
        }

        void tbiCancel_Clicked(object sender, EventArgs e)
        {
            // Pops the page with animation, and the returned task is not awaited.
            Navigation.PopModalAsync(true);
        }

        private async void SubmitButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog loadingDialog = null;
            try
            {
                // If any of the three fields is empty, the tap silently does nothing and no alert
                // is shown.
                if (string.IsNullOrEmpty(CurrentPassword.Text) || string.IsNullOrEmpty(NewPasswordTwo.Text) || string.IsNullOrEmpty(NewPassword.Text))
                    return;

                // The checks run in order and return at the first failure, so the user sees at
                // most one validation alert per tap.
                if (NewPassword.Text != NewPasswordTwo.Text)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Passwords Do Not Match", "Enter your new password again.", "OK");
                    return;
                }
                if (!CommonHelper.ContainsSpecial(NewPassword.Text))
                {
                    await AlertHelper.DisplayAlertAsync(this, "", "Your new password must contain 1 special character, 1 letter and 1 number.", "OK");
                    return;
                }
                // The 10 passed here must stay in step with the 10-character minimum stated in the
                // alert text.
                if (!AppCommonHelper.ValidateString(NewPassword.Text, 10))
                {
                    await AlertHelper.DisplayAlertAsync(this, "", "Your new password must be at least 10 characters long.", "OK");
                    return;
                }
                if (!CommonHelper.IsValidPassword(NewPassword.Text))
                {
                    await AlertHelper.DisplayAlertAsync(this, "", "Your new password must contain 1 special character, 1 letter and 1 number.", "OK");
                    return;
                }
                if (NewPassword.Text == CurrentPassword.Text)
                {
                    await AlertHelper.DisplayAlertAsync(this, "New Password and Old Password Match", "Please enter a new password.", "OK");
                    return;
                }

                // The spinner is created only after validation passes, so the early returns never
                // leave one on screen, and the finally block hides it on every later path.
                loadingDialog = UserDialogs.Instance.Loading("");

                var request = new ChangePasswordParamV3()
                {
                    CurrentPassword = CurrentPassword.Text,
                    NewPassword = NewPassword.Text,
                    AuthToken = AppSettings.AuthToken,
                    UsesBiometric = AppSettings.BiometricsEnabled
                };

                var response = await _myAccountApiService.ChangePasswordAsync(request);
                if (response.Success)
                {
                    // Hidden before the success alert so the alert is not shown behind the loading
                    // indicator.
                    loadingDialog.Hide(); //Hides loading indicator
                    // The response's tokens replace the stored ones, so later calls use the
                    // credentials issued with the new password.
                    AppSettings.AuthToken = response.NewAuthToken;
                    AppSettings.RefreshToken = response.NewRefreshToken.Token;
                    // The biometric token is replaced only when biometrics are enabled, which
                    // matches the UsesBiometric flag sent in the request.
                    if (AppSettings.BiometricsEnabled)
                    {
                        AppSettings.BiometricToken = response.NewBiometricToken.Token;
                    }

                    // OnAction runs Close when the alert is dismissed, which clears the fields but
                    // keeps the page open.
                    var alertConfig = new AlertConfig
                    {
                        Title = "Password Changed",
                        Message = "Password changed successfully.",
                        OnAction = Close
                    };
                    UserDialogs.Instance.Alert(alertConfig);
                    return;
                }

                switch (response.ErrorCode)
                {
                    // None on a failed response carries no specific cause, so a fixed server-error
                    // message is shown instead of the response's ErrorMessage.
                    case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.None:
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "An unknown error has occurred. Please try again.", "OK");
                        break;
                    case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.Generic:
                        await AlertHelper.DisplayAlertAsync(this, "An error has occurred", response.ErrorMessage, "OK");
                        break;
                    case ALRITRA.Core.DTOs.UserAccount.Results.ChangePasswordError.IncorrectPassword:
                        await AlertHelper.DisplayAlertAsync(this, "An error has occurred", response.ErrorMessage, "OK");
                        break;
                    default:
                        await AlertHelper.DisplayAlertAsync(this, "An error has occurred", "An unknown error has occurred. Please try again.", "OK");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Sends the exception in the background and then shows a generic retry alert.
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "An error has occurred", "Please try again later.", "OK");
            }
            finally
            {
                loadingDialog?.Hide(); //Hides loading indicator
            }
        }

        /// <summary>
        /// Only empties the three entries and does no navigation.
        /// </summary>
        private void Close()
        {
            CurrentPassword.Text = "";
            NewPasswordTwo.Text = "";
            NewPassword.Text = "";
        }

        private void AccountSettingsNavigationButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.MainNavigationService.Flyout_NavToAccountSettings();
            }
            catch (Exception ex)
            {
                // A navigation failure is reported and then swallowed, so the tap just has no
                // effect.
                RaygunHelper.SendInBackground(ex);
            }
        }

        void CurrentPassword_Completed(object sender, EventArgs e)
        {
            // Pressing return in one field moves focus to the next, in the order current, new,
            // then confirm.
            NewPassword.Focus();
        }

        void NewPassword_Completed(object sender, EventArgs e)
        {
            NewPasswordTwo.Focus();
        }
    }
}
