/*
 * Lets the user have their messaging record emailed as a PDF to an address they type. The send
 * handler checks the address format, shows a loading dialog and calls the report service. It then
 * shows one of three alerts: success, the unseen-messages case (error code 401) or a generic
 * server error. An invalid address sets an inline error message instead. Exceptions go to
 * background reporting, and the finally block hides the loading dialog.
 */
using System;
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationRecordPage : ContentPage
    {
        private readonly ReportApiService _reportApiService;

        /// <summary>
        /// Set true when the address is rejected and false after a successful send.
        /// </summary>
        public bool IsErrorVisible { get; set; }

        public ConversationRecordPage()
        {
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
        }




        async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can reach it; it stays null when the
            // address fails validation.
            IProgressDialog dlgLoading = null;
            try
            {
                if (CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text))
                {
                    dlgLoading = UserDialogs.Instance.Loading("");
                    
                    var result = await _reportApiService.GetRecordRequestResponseAsync(EmailEntryField.Text);

                    if (!result.Success)
                    {
                        // Hidden before any alert so the loading overlay does not sit over it.
                        dlgLoading?.Hide();

                        //Unseen Messages Error
                        if (result.ErrorCode == 401)
                        {
                            
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Messages", 
                                "Your messaging record can not be generated if there are any unseen messages.", "OK");
                            return;
                        }
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", 
                            "Unable to send record. Please try again.", "OK");

                        return;
                    }

                    dlgLoading?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "PDF Record", "Record has been sent to " + EmailEntryField.Text, "OK");
                    IsErrorVisible = false;
                    ErrorMessageField.Text = "";
                    // The address is cleared only on success, so a failed send keeps it for a
                    // retry.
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
                // The exception is reported but the user sees no alert.
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
    }
}
