/*
 * Lets a signed-in user have their journal record sent to an email address they type in. On a
 * button press the handler first asks the server how many journal entries exist. It then checks
 * the email text and requests the record. A Forbidden reply to either request leads to the
 * sign-out prompt. A transfer that doesn't complete shows a connection alert. A loading dialog
 * covers only the second request, and any exception is reported and swallowed.
 */
using System;
using System.Net;
using Acr.UserDialogs;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalRecordPage : ContentPage
    {
        /// <summary>
        /// This is a plain auto-property, so setting it alongside ErrorMessageField raises no
        /// change notification.
        /// </summary>
        public bool IsErrorVisible { get; set; }

        public JournalRecordPage()
        {
            InitializeComponent();

            // Keeps the layout inside the iOS safe area; other platforms ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Stays null unless the email check passes, so the `?.` calls cover paths where no
            // dialog was ever shown.
            IProgressDialog dlgLoading = null;

            try
            {
                var GetCountResponse = await RestHelper.GetJournalEntriesCount(AppSettings.AuthToken);

                // Forbidden is checked before ResponseStatus because a 403 reply still completes
                // as a transfer.
                if (GetCountResponse.StatusCode == HttpStatusCode.Forbidden)
                {
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                if (GetCountResponse.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }

                // A count of zero or less skips the email check and shows the empty-journal alert.
                if (GetCountResponse.Data > 0)
                {
                    if (!String.IsNullOrEmpty(EmailEntryField.Text) && EmailEntryField.Text.Contains("@") && EmailEntryField.Text.Contains("."))
                    {
                        dlgLoading = UserDialogs.Instance.Loading("");

                        var GetJournalResponse = await RestHelper.GetJournalRecordRequestResponseAsync(AppSettings.AuthToken, EmailEntryField.Text);

                        if (GetJournalResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            // The dialog is hidden before each alert so the spinner doesn't cover
                            // it; finally hides it again.
                            dlgLoading?.Hide();
                            AppCommonHelper.SignOutPrompt();
                            return;
                        }

                        if (GetJournalResponse.ResponseStatus != ResponseStatus.Completed)
                        {
                            dlgLoading?.Hide();
                            await AlertHelper.DisplayConnectionErrorAlert(this);
                            return;
                        }

                        if (GetJournalResponse.StatusCode != HttpStatusCode.OK)
                        {
                            dlgLoading?.Hide();
                            await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                            return;
                        }

                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Success", "Record sent to " + EmailEntryField.Text, "OK");

                        // Clears the error and the entry only after a successful send.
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
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Journal Entries", "You do not have any journal entries. Please fill up your journal before requesting a record.", "OK");
                }
            }
            catch (Exception ex)
            {
                // The user sees no message here; the exception only goes to the report.
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
    }
}
