/*
 * Emails a report for one call log item to an address the user types into a popup. The constructor
 * stores the item ID and the transcript flag, resolves the API services from the static service
 * provider, then builds the XAML. Confirm trims and loosely checks the address, asks the report
 * service to send, and switches to the "sent" layout only on success. Exceptions are sent to
 * Raygun instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleCallRecordPopover : PopupPage
    {
        int CallLogItemID { get; set; }
        bool IncludeTranscript { get; set; }
        private readonly CallingApiService _callingApiService;
        private readonly ReportApiService _reportApiService;
        
        public SingleCallRecordPopover(int callLogItemID, bool includeTranscript = false)
        {
            this.CallLogItemID = callLogItemID;
            this.IncludeTranscript = includeTranscript;
            this._callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            this._reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            InitializeComponent();
        }

        #region Events
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // PopAllAsync clears every popup on the stack, not just this one.
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        
         private async void ConfirmButton_OnClickAsync(object sender, EventArgs e)
        {
            try
            {
                string email = string.Empty;
                if (!string.IsNullOrEmpty(EmailEntry.Text))
                {
                    email = EmailEntry.Text.Trim();
                }

                // Hides any error from an earlier attempt before the new check.
                InvalidEmailLabel.IsVisible = false;
                if (!string.IsNullOrEmpty(email) && email.Contains("@") && email.Contains("."))
                {
                    var success = await SendSingleCallReportAsync(email);
                    // On a false result the send form stays shown and the sent layout is not
                    // displayed.
                    if (!success)
                        return;

                    SendRecordLayout.IsVisible = false;
                    RecordSentLayout.IsVisible = true;
                    RecordSentToLabel.Text = $"Record sent to {email}";
                }
                else
                {
                    InvalidEmailLabel.IsVisible = true;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        #endregion
        
        #region Methods
        public async Task<bool> SendSingleCallReportAsync(string toEmail)
        {
            try
            {
                // IncludeTranscript comes from the constructor and defaults to false.
                var result = await _reportApiService.SendSingleCallReportAsync(CallLogItemID, toEmail, IncludeTranscript);
                return result.Success;
            }
            catch(Exception err)
            {
                // A thrown error becomes false, so the caller handles it like a failed send.
                RaygunHelper.SendInBackground(err);
                return false;
            }
        }
        #endregion
    } //end class
}
