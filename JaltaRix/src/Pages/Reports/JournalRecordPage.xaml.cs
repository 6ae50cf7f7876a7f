/*
 * Code-behind for a page where the user asks for their journal record to be emailed, driven
 * entirely by the send button's click handler. The handler first asks JournalApiService for the
 * journal entry count, then validates the typed email, then requests the record for that address.
 * Each outcome ends in an alert or an inline error message. The only shared state is the service
 * field, the loading dialog and the page's entry and label controls.
 */
#region Using Directives

using System;
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

#endregion

namespace JaltaRix.Pages.Reports
{
    /// <summary>
    /// This page class is used for requesting journal records.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalRecordPage
    {
        #region Attributes

        /// <summary>
        /// Field initializers run before the constructor body, so the service is resolved from
        /// Startup.ServiceProvider once per page instance, as the page is created.
        /// </summary>
        private readonly JournalApiService _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the error message is visible.
        /// </summary>
        public bool IsErrorVisible { get; set; }

        #endregion

        #region Standard Methods

        /// <summary>
        /// This constructor initializes the components on the page.
        /// </summary>
        public JournalRecordPage()
        {
            InitializeComponent();
            // This platform-specific setting applies only on iOS, where it keeps content inside
            // the safe-area insets.
            On<iOS>().SetUseSafeArea(true);
        }

        #endregion

        #region Actions

        /// <summary>
        /// This action handles the clicked event of the send record button.
        /// </summary>
        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can reach it; it stays null if the
            // handler exits before the dialog is shown, which the null-conditional calls allow
            // for.
            IProgressDialog dlgLoading = null;
            try
            {
                // The count is checked before the email, so a user with no entries gets that
                // explanation even if the address is invalid.
                var result = await _journalApiService.GetJournalEntriesCountAsync();
                if (!result.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Server Error",
                                                        "Unable to send record. Please try again.");
                    return;
                }

                if (result.Value > 0)
                {
                    // A bad address only sets the error flag and message, then returns before any
                    // server call or loading dialog.
                    var isEmailValid = CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text);
                    if (!isEmailValid)
                    {
                        this.IsErrorVisible = true;
                        ErrorMessageField.Text = "Please enter a valid email address.";
                        return;
                    }

                    dlgLoading = UserDialogs.Instance.Loading();

                    var requestRecordResult =
                        await _journalApiService.GetJournalRecordRequestResponseAsync(EmailEntryField.Text);
                    if (!requestRecordResult.Success)
                    {
                        // Hidden before the alert so the alert is not covered by the loading
                        // overlay; finally calls Hide again.
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error",
                                                            "Unable to send record. Please try again.");
                        return;
                    }

                    dlgLoading?.Hide();
                    // The address is read here for the message, before the field is cleared below.
                    await AlertHelper.DisplayAlertAsync(this, "PDF Record", $"Record has been sent to {EmailEntryField.Text}");

                    IsErrorVisible = false;
                    ErrorMessageField.Text = "";
                    EmailEntryField.Text = "";
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Journal Entries",
                                                        "You do not have any journal entries. Please fill up your journal before requesting a record.");
                }
            }
            catch (Exception exception)
            {
                // The exception is reported but swallowed, and no alert tells the user. In an
                // async void handler, an unhandled exception would not reach any caller.
                RaygunHelper.SendInBackground(exception);
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the try.
                dlgLoading?.Hide();
            }
        }
        #endregion
    }
}
