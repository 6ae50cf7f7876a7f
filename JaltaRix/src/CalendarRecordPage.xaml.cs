/*
 * Lets the user have a calendar record emailed to an address typed on the page. The button handler
 * checks the address and shows a loading dialog while RestHelper sends the request with the stored
 * auth token. The response leads to a sign-out prompt, a connection alert, a server error alert or
 * a success alert. Invalid input shows an inline error instead, and exceptions go to RaygunHelper.
 */
#region Usings

using System;
using System.Net;
using Acr.UserDialogs;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
#pragma warning disable IDE0044 // Add readonly modifier

#endregion

namespace JaltaRix
{
    /// <summary>
    /// Page to send record to email.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarRecordPage : ContentPage
    {
        public bool IsErrorVisible { get; set; }

        public CalendarRecordPage()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Starts null so the null-conditional Hide calls do nothing when validation fails
            // before any dialog is created.
            IProgressDialog dlgLoading = null;

            try
            {
                if (ValidationHelper.IsEmail(EmailEntryField.Text))
                {
                    dlgLoading = UserDialogs.Instance.Loading("");

                    var response = await RestHelper.SendCalendarReportRequestAsync(AppSettings.AuthToken, EmailEntryField.Text);

                    // Tested before the other status checks so a forbidden response leads to the
                    // sign-out prompt rather than the server error alert.
                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    // Catches transport failures where no complete response arrived.
                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();
                    // Built before the entry is cleared below, so the alert names the address
                    // used.
                    await AlertHelper.DisplayAlertAsync(this, "Success", @"Record sent to " + EmailEntryField.Text, "OK");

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
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Also hides the dialog when an exception is thrown after it was shown.
                dlgLoading?.Hide();
            }
        }
    }
}
