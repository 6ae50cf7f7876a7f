/*
 * Lets the user change the account email address. The constructor gets the account API service and
 * shows the current address. The button handler checks the entry, asks the user to confirm, calls
 * ChangeEmailAsync and reports the result. On success it clears the entry, and closing the alert
 * pops this page through BackOut. Any exception in the handler goes to RaygunHelper, and no dialog
 * is shown.
 */
using Acr.UserDialogs;
using System;
using System.Linq;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeEmailPage : ContentPage
    {
        readonly MyAccountApiService _myAccountApiService;

        public ChangeEmailPage(string email)
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

            InitializeComponent();

            CurrentEmailLabel.Text = email;
        }

        async void UpdateEmailButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var newEmail = NewEmailEntry.Text;

                // Any text that contains both an "@" and a "." anywhere passes, so "x.@" is
                // accepted; whitespace is not trimmed first.
                if (!string.IsNullOrEmpty(NewEmailEntry.Text) && NewEmailEntry.Text.Contains("@") && NewEmailEntry.Text.Contains("."))
                {
                    if (newEmail == CurrentEmailLabel.Text)
                    {
                        UserDialogs.Instance.Alert("Please enter an email address different from your current email address.", "Error");
                        return;
                    }

                    var isUpdateConfirmed = await UserDialogs.Instance.ConfirmAsync($"Are you sure you want to update your email address to {newEmail}?", "Confirm New Email", "Confirm");

                    if (!isUpdateConfirmed)
                        return;

                    var apiResult = await _myAccountApiService.ChangeEmailAsync(newEmail);

                    if (apiResult.Success)
                    {
                        NewEmailEntry.Text = string.Empty;

                        // BackOut is the alert's action, so the page is popped only after the user
                        // dismisses the success dialog.
                        UserDialogs.Instance.Alert(new AlertConfig()
                            .SetMessage("A verification email has been sent to your new email address.")
                            .SetTitle("Sucess")
                            .SetAction(BackOut));
                    }
                    else
                        UserDialogs.Instance.Alert("Could not send verification email. Please try again.", "Error");
                }
                else
                    UserDialogs.Instance.Alert("Please enter a valid email address.", "Invalid email");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void BackOut()
        {
            await Navigation.PopAsync();
        }
    }
}
