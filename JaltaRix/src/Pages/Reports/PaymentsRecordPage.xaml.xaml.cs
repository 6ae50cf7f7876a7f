/*
 * Emails a payments record to an address the user types, using the report API service resolved
 * from the app's service provider. Invalid addresses only show an inline error message, with no
 * request sent. For valid ones, a loading dialog covers the request, and the user gets an alert on
 * failure or success. A success also clears the error and email fields. Exceptions are reported
 * through RaygunHelper, and the finally block hides any dialog still showing.
 */
using System;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsRecordPage : ContentPage
    {
        public bool IsErrorVisible { get; set; }
        
        private readonly ReportApiService _reportApiService;
        
        public PaymentsRecordPage()
        {
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can reach it; it stays null when the
            // email is invalid, hence the null-conditional calls.
            IProgressDialog dlgLoading = null;
            try
            {
                if (CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text))
                {
                    dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _reportApiService.SendPaymentsReportRequestAsync(EmailEntryField.Text);
                    if (!result.Success)
                    {
                        // Hidden before the awaited alert; otherwise the loading dialog would stay
                        // up until the alert is dismissed and finally runs.
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                        return;
                    }
                    
                    dlgLoading?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "PDF Record", $"Record has been sent to {EmailEntryField.Text}", "OK");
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
            catch (Exception exception)
            {
                // The exception is only reported; the user sees no alert for it.
                RaygunHelper.SendInBackground(exception);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
    }
}
