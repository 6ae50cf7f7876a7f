/*
 * Collects an email address, checks it loosely, asks the server to send a record to it, and
 * reports the result with dialogs. The loading dialog is hidden in each exit branch and again in
 * finally.
 */
using System;
using System.Net;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationRecordPage : ContentPage
    {
        /// <summary>
        /// Set true when the email check fails and false after a successful send.
        /// </summary>
        public bool IsErrorVisible { get; set; }

        public ConversationRecordPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        async void SendRecordButton_OnClickedAsync(object sender, System.EventArgs e)
        {
            // Declared outside the try so finally can reach it. It stays null when validation
            // fails, hence the null-conditional Hide calls.
            IProgressDialog dlgLoading = null;
            try
            {
                // Only checks that "@" and "." appear somewhere, so "a@b." passes and "ab.c"
                // fails.
                if (!string.IsNullOrEmpty(EmailEntryField.Text) && EmailEntryField.Text.Contains("@") && EmailEntryField.Text.Contains("."))
                {
                    dlgLoading = UserDialogs.Instance.Loading("");
                    var response = await RestHelper.GetRecordRequestResponseAsync(AppSettings.AuthToken, EmailEntryField.Text);
                    // Forbidden is checked before anything else and leads to the sign-out prompt
                    // instead of an error alert.
                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }
                    // Any non-Completed status, where the request itself failed, shows the
                    // connection error.
                    if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    // Any other status but 200, such as 500 or even 201, counts as a server error.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                        return;
                    }
                    // Hidden before the alert so the spinner doesn't stay over it.
                    dlgLoading?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Success", "Record sent to " + EmailEntryField.Text, "OK");
                    IsErrorVisible = false;
                    ErrorMessageField.Text = "";
                    EmailEntryField.Text = "";
                }
                else
                {
                    IsErrorVisible = true;
                    ErrorMessageField.Text = "Please enter a valid email address.";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only reported in the background; the user sees no message.
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Runs on every exit, so the dialog is hidden even when an exception skips the
                // branch hides.
                dlgLoading?.Hide();
            }
        }
    }
}
