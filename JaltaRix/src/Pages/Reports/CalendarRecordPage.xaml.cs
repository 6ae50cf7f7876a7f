/*
 * Emails a calendar record: when the entered address passes the app's format check, the page asks
 * the report API service to send the record and reports the outcome in an alert. A failed check
 * instead sets the page's error message. Exceptions are forwarded to the background error
 * reporter, and the loading dialog is hidden in the finally block on every path.
 */
using System;

using Acr.UserDialogs;

using JaltaRix.Services.Api;

using ALRITRA.Core.Helpers;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix.Pages.Reports
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalendarRecordPage : ContentPage
	{
		public bool IsErrorVisible { get; set; }
		private readonly ReportApiService _reportApiService;

		public CalendarRecordPage()
		{
			_reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
		}

		private async void SendRecordButton_OnClickedAsync(object sender, EventArgs e)
		{
			// Stays null unless validation passes, so the null-conditional hides handle the
			// invalid-email path.
			IProgressDialog dlgLoading = null;
			try
			{
				if (CommonHelper.IsValidAppEmailFormat(EmailEntryField.Text))
				{
					dlgLoading = UserDialogs.Instance.Loading("");
					var result = await _reportApiService.SendCalendarReportRequestAsync(EmailEntryField.Text);

					if (!result.Success)
					{
						dlgLoading?.Hide();
                        // A 401 from the report request is shown as the unseen-events message
                        // rather than a generic server error.
                        if (result.ErrorCode == 401)
                        {
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Events",
                                $"Your calendar record can not be generated if there are any unseen events.",
                                "OK");
                            return;
                        }
                        
						await AlertHelper.DisplayAlertAsync(this, "Server Error",
							$"Unable to send record. Please try again.",
							"OK");
						return;
					}

					dlgLoading?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "PDF Record", $"Record has been sent to {EmailEntryField.Text}", "OK");
					// Success clears the error state and the entry so the next send starts empty.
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
				dlgLoading?.Hide();
			}
		}
	}
}
