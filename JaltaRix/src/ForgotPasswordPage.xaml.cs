/*
 * Lets the user request a password reset email from a modally shown page. A Cancel toolbar item
 * added in the constructor closes the page. The send handler checks the entered address, shows a
 * loading dialog and awaits RestHelper. A transport failure or a non-OK status each gets its own
 * alert. On success, the button is disabled and a confirmation alert is shown whose action closes
 * the page. Unexpected exceptions are reported through RaygunHelper before a generic alert.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels;
using System.Net;
using Acr.UserDialogs;
using RestSharp;

namespace JaltaRix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPasswordPage : ContentPage
	{
        public Boolean IsErrorVisible { get; set; } = false;


        public ForgotPasswordPage ()
		{
            InitializeComponent();

            var toolbarItem = new ToolbarItem
                              {
                                  Text = "Cancel"
                              };
            // The toolbar item is built in code, so its Clicked handler is attached here rather
            // than in XAML.
            toolbarItem.Clicked += tbiCancel_Clicked;

            ToolbarItems.Add(toolbarItem);

        }

        //Cancel Button
        private void tbiCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(animated: true);
        }

        //Send Password Reset Email Button
        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog dlgLoading = null;
            try { 
            if ( !(string.IsNullOrEmpty(EmailEntryField.Text)) && EmailEntryField.Text.Contains("@") && EmailEntryField.Text.Contains(".")  )
            {
                //we have a valid email address

                IsErrorVisible = false;
                this.ErrorMessageField.Text = "";

                dlgLoading = UserDialogs.Instance.Loading();


                IRestResponse restResponse = await RestHelper.GetSendPasswordResetResponseAsync(EmailEntryField.Text);

                // ResponseStatus reports whether an HTTP response arrived at all, so this branch
                // covers network failures before the status code is examined.
                if (restResponse.ResponseStatus != ResponseStatus.Completed)
                {
                    // The loading dialog is hidden before awaiting the alert so it does not stay
                    // over the alert.
                    dlgLoading?.Hide();
                    //display connection error
                      await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }
                //server can be down for maintenance as well
                if (restResponse.StatusCode != HttpStatusCode.OK)
                {
                    dlgLoading?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to process your request. Please try again.", "OK");
                    return;
                }

                SendRecordButton.Text = "Request sent";
                SendRecordButton.IsEnabled = false;
                this.IsErrorVisible = false;

                AlertConfig alertConfig = new AlertConfig();
                alertConfig.Title = "Password Reset Email Requested";
                alertConfig.Message = "An email will be sent to " + EmailEntryField.Text + " with further instructions for resetting your account's password.";
                // Close runs when the user dismisses the confirmation, popping this modal page.
                alertConfig.OnAction = Close;

                UserDialogs.Instance.Alert(alertConfig);
                            }
            else
            {
                IsErrorVisible = true;
                this.ErrorMessageField.Text = "Please enter a valid email address.";
             }

            }
            catch (Exception exception)
            {
                // The loading dialog is hidden here as well so the error alert is not covered
                // while it is awaited.
                RaygunHelper.SendInBackground(exception);
                dlgLoading?.Hide();
                 await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
               dlgLoading?.Hide();
            }
        }

        private async void Close()
        {
            await Navigation.PopModalAsync(animated: true);
        }

	}
}
