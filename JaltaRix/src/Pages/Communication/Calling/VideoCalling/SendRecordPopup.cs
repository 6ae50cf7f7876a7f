/*
 * Emails a report for one video call or voicemail from the call log. The constructor stores the
 * call type, log item id and transcript flag, and SendSingleCallReportAsync uses them to pick the
 * report request. The confirm handler checks the typed address, sends, and on success swaps the
 * send layout for a confirmation. Cancel closes the popups, and exceptions go to RaygunHelper
 * instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallType = ALRITRA.Core.Models.Calling.CallType;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendRecordPopup : BasePopupPage
    {
        #region --Private Properties

        private readonly ReportApiService _reportApiService;

        private CallType CallType { get; set; }

        private int ItemID { get; set; }
        
        private bool IncludeTranscript { get; set; }
        #endregion

        #region -- Constructor --

        public SendRecordPopup(CallType type, int callLogItemId, bool includeTranscript = false)
        {
            CallType = type;
            ItemID = callLogItemId;
            IncludeTranscript = includeTranscript;
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();

            InitializeComponent();
        }
        #endregion
        
        #region -- Events --
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // PopAllAsync clears the whole popup stack, not just this page.
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ConfirmButton_OnClickAsync(object sender, EventArgs e)
        {
            try
            {
                var email = string.Empty;

                // Trimming only happens on non-empty text, so input made only of spaces trims to
                // empty and fails the check below.
                if (!string.IsNullOrEmpty(EmailEntry.Text))
                {
                    email = EmailEntry.Text.Trim();
                }

                // Hiding the label first clears an error left from an earlier attempt.
                InvalidEmailLabel.IsVisible = false;

                if (!string.IsNullOrEmpty(email) && email.Contains("@") && email.Contains("."))
                {
                    var success = await SendSingleCallReportAsync(email);

                    // On a failed send the popup stays on the send layout, so the user can retry.
                    if (!success)
                        return;
                    
                    SendRecordLayout.IsVisible = false;
                    RecordSentLayout.IsVisible = true;
                    RecordSentToLabel.Text = "Record sent to " + email;
                }
                else
                {
                    InvalidEmailLabel.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
        
        #region -- Public Methods --
        public async Task<bool> SendSingleCallReportAsync(string toEmail)
        {
            try
            {
                // Only VideoCall and Voicemail map to a report request, and every other type
                // returns false without calling the service.
                switch (CallType)
                {
                    case CallType.VideoCall:
                        var call = await _reportApiService.SendSingleVideoCallReportAsync(ItemID, toEmail, IncludeTranscript);
                        return call.Success;
                    case CallType.Voicemail:
                        var voicemail = await _reportApiService.SendSingleVideoVoicemailReportAsync(ItemID, toEmail, IncludeTranscript);
                        return voicemail.Success;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Reporting the error and returning false lets the confirm handler treat it as an
                // unsent report.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        #endregion
    }
}
