/*
 * Runs the modal screen where a signed-in user changes their password. It checks the three entry
 * fields, then sends the current and new password with the stored auth token. A Forbidden reply
 * leads to the sign-out prompt, and an unfinished request or any other non-OK status shows an
 * error. A success saves the returned token and shows an alert whose dismissal closes the modal.
 * Exceptions are reported in the background, and the loading dialog is hidden in finally on every
 * exit.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net;
using PrideTor;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public bool IsErrorVisible { get; set; }

        public ChangePasswordPage()
        {
            InitializeComponent();

            ToolbarItem tbiCancel = new ToolbarItem
            {
                Text = "Cancel"
            };
            // Cancel closes the modal without sending anything.
            tbiCancel.Clicked += tbiCancel_Clicked;
            ToolbarItems.Add(tbiCancel);
        }

        void tbiCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        async void SubmitButton_OnClickedAsync(object sender, EventArgs e)
        {
            Acr.UserDialogs.IProgressDialog loadingDialog = null;

            try
            {
                // All three fields must be non-empty before the other checks run.
                if (string.IsNullOrEmpty(CurrentPassword.Text) || string.IsNullOrEmpty(CurrentPasswordTwo.Text) || string.IsNullOrEmpty(NewPassword.Text))
                {
                    await AlertHelper.DisplayAlertAsync(this, "All Fields Required", "Please fill out all fields.", "OK");
                    return;
                }

                // The two current-password entries must match exactly, compared with an ordinal
                // string comparison.
                if (CurrentPassword.Text != CurrentPasswordTwo.Text)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Passwords Do Not Match", "Enter your new password again.", "OK");
                    return;
                }

                // Length counts UTF-16 code units, so "abcde" (5) is rejected and "abcdef" (6) is
                // accepted.
                if (NewPassword.Text.Length < 6)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Password", "Your new password must be at least 6 characters long.", "OK");
                    return;
                }

                // The dialog is created only after validation, so the early returns leave it null
                // and the null-conditional in finally skips it.
                loadingDialog = Acr.UserDialogs.UserDialogs.Instance.Loading();

                var responseData = await RestHelper.GetChangePasswordResponseAsync(AppSettings.AuthToken, CurrentPassword.Text, NewPassword.Text);

                // Forbidden is checked first, so a 403 leads to the sign-out prompt rather than
                // the generic server error.
                if (responseData.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    loadingDialog.Hide();

                    AppCommonHelper.SignOutPrompt();

                    return;
                }

                // ResponseStatus tells whether the request itself finished, which is separate from
                // the HTTP status code.
                if (responseData.ResponseStatus != RestSharp.ResponseStatus.Completed)
                {
                    loadingDialog.Hide();

                    await AlertHelper.DisplayConnectionErrorAlert(this);

                    return;
                }

                if (responseData.StatusCode != HttpStatusCode.OK)
                {
                    loadingDialog.Hide();

                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "An unknown error has occurred. Please try again.", "OK");

                    return;
                }

                loadingDialog.Hide();

                var res = responseData.Data;

                // An OK reply can still report failure: ErrorCode 1 gets its own message and any
                // other code gets the generic one.
                if (!res.Success)
                {
                    if(res.ErrorCode == 1) //old password incorrect
                        await AlertHelper.DisplayAlertAsync(this, "Password Incorrect", "Current password was incorrect. Please try again.", "OK");
                    else
                        await AlertHelper.DisplayAlertAsync(this, "Password Change Error", "Unkown error while updating password. Our support team has been notified.", "OK");

                    return;
                }

                // Later requests that read AppSettings.AuthToken use the new token.
                AppSettings.AuthToken = res.NewAuthToken;

                var alertConfig = new Acr.UserDialogs.AlertConfig();
                alertConfig.Title = "Password Changed";
                alertConfig.Message = "Password changed successfully.";
                // The page closes only when the user dismisses the success alert.
                alertConfig.OnAction = () =>
                    Close();

                Acr.UserDialogs.UserDialogs.Instance.Alert(alertConfig);
            }
            catch (Exception ex)
            {
                // The exception is only reported, so the user sees no alert for it.
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                loadingDialog?.Hide();
            }
        }

        async void Close()
        {
            await Navigation.PopModalAsync();
        }
    }
}
