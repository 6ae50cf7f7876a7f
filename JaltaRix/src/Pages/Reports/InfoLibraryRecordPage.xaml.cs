/*
 * Lets the user request an emailed PDF info library record. The send button checks the typed
 * address, calls the report API while a loading dialog shows, then reports the result in an alert
 * or an inline error message. Exceptions are passed to RaygunHelper rather than shown to the user.
 */
using System;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryRecordPage : ContentPage
    {
        private readonly ReportApiService _reportApiService;

        public bool IsErrorVisible { get; set; }

        public InfoLibraryRecordPage()
        {
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }
		
        private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
		{
			// Declared outside the try so the finally block can hide it; it stays null when
			// validation fails, hence the null-conditional calls.
			IProgressDialog dlgLoading = null;
			try
			{
				if (CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text))
				{
                    dlgLoading = UserDialogs.Instance.Loading();
					var result = await _reportApiService.SendInfoLibraryReportRequestAsync(EmailEntryField.Text);
					if (!result.Success)
					{
						// A 401 from this request is shown as the unseen-shared-cards case rather
						// than as a generic server error.
						if (result.ErrorCode == 401)
						{
							// Hidden before the alert is awaited so the spinner does not cover it.
							dlgLoading?.Hide();
							await AlertHelper.DisplayAlertAsync(this, "Unseen Shared Cards", "Your info library record can not be generated if there are any unseen shared cards.", "OK");
						}
						else
						{
							dlgLoading?.Hide();
							await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
						}
					}
					else
					{
						dlgLoading?.Hide();

						await AlertHelper.DisplayAlertAsync(this, "PDF Record", "Record has been sent to " + EmailEntryField.Text, "OK");
						// The form is reset only after success; failures keep the typed address so
						// the user can retry.
						IsErrorVisible = false;
						ErrorMessageField.Text = "";
						EmailEntryField.Text = "";
					}
				}
				else
				{

					// An invalid address never reaches the service and only shows the inline
					// message.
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
				dlgLoading?.Hide();
			}
        }
    }
}
