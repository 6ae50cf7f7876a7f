/*
 * Lets a user ask for a password-reset email. Clicking the send button runs a light format check
 * on the entered text, then sends it to the forgot-password API service while a loading dialog is
 * shown. A failed result shows an error alert. Success disables the button and shows a
 * confirmation whose dismissal leaves the page. Exceptions are reported and shown as a generic
 * alert.
 */
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    /// <summary>
    /// Code behind of the ForgotPassword page. Handles all logic of the form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public bool IsErrorVisible { get; set; }
        private readonly ForgotPasswordApiService _forgotPasswordApiService;
        
        public ForgotPasswordPage()
        {
            _forgotPasswordApiService = Startup.ServiceProvider.GetService<ForgotPasswordApiService>();
            InitializeComponent();
        }

        private async void SendRecordButton_OnClickedAsync(object sender, System.EventArgs e)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                // The check only requires some "@" and some "." anywhere in the text, so "a.b@c"
                // passes and "a@b" is rejected with the inline message.
                if (!string.IsNullOrEmpty(EmailEntryField.Text) &&
                    EmailEntryField.Text.Contains("@") &&
                    EmailEntryField.Text.Contains("."))
                {
                    IsErrorVisible = false;
                    ErrorMessageField.Text = "";

                    dlgLoading = UserDialogs.Instance.Loading();

                    var apiResult = await _forgotPasswordApiService.SendForgotPasswordForEmailAsync(EmailEntryField.Text);

                    if (!apiResult.Success)
                    {
                        // Hidden before the alert so the spinner does not stay up behind it; the
                        // finally block hides it again on this early return.
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "An error has occurred.", "Unable to process your request. Please try again.", "OK");

                        return;
                    }
                    
                    // The button is disabled after success so the same request cannot be sent
                    // again from this page.
                    this.SendRecordButton.Text = "Request sent";
                    this.SendRecordButton.IsEnabled = false;

                    IsErrorVisible = false;

                    Acr.UserDialogs.AlertConfig alertConfig = new AlertConfig();
                    alertConfig.Title = "Password Reset Email Requested";
                    alertConfig.Message = $"An email will be sent to {EmailEntryField.Text} with further instructions for resetting your account's password.";
                    // Dismissing the confirmation runs Close, which pops this page off the
                    // navigation stack.
                    alertConfig.OnAction = Close;

                    UserDialogs.Instance.Alert(alertConfig);
                }
                else
                {
                    IsErrorVisible = true;
                    ErrorMessageField.Text = "Please enter a valid email address.";
                }
            }
            catch (System.Exception ex)
            {
                
                RaygunHelper.SendInBackground(ex);
                dlgLoading?.Hide();
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
                // Runs on every exit path; dlgLoading is still null when validation failed, hence
                // the null-conditional call.
                dlgLoading?.Hide();
            }
        }

        private async void Close()
        {
            await Navigation.PopAsync();
        }
    }
}
