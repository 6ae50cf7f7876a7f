/*
 * Emails a report for one call log item from a popup. The constructor stores the call type, item
 * ID and transcript flag, resolves the report API service, and prefills the address box. Pressing
 * send checks the address, sends the report through SendSingleCallReportAsync, shows a toast with
 * the result, then closes the popup. Exceptions are sent to Raygun in the background and shown as
 * a failure toast.
 */
using System;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Calling;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailSingleCallRecordPopupPage : BasePopupPage
    {
        #region Constructors & Destructors

        public EmailSingleCallRecordPopupPage(CallType type, int callLogItemID, bool includeTranscript = false)
        {
            this.CallLogItemID = callLogItemID;
            this.CallType = type;
            this.IncludeTranscript = includeTranscript;

            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();

            this.InitializeComponent();

            // This must follow InitializeComponent, which creates txtEmailAddress; a null or empty
            // stored username leaves the box empty.
            txtEmailAddress.Text = string.IsNullOrEmpty(AppSettings.Username) ? string.Empty : AppSettings.Username;
        }

        #endregion

        #region Events

        private async void btnSend_OnClicked(object sender, EventArgs e)
        {
            try
            {
                var email = string.Empty;
                if (!string.IsNullOrEmpty(txtEmailAddress.Text))
                {
                    email = txtEmailAddress.Text.Trim();
                }

                InvalidEmailLabel.IsVisible = false;

                if (!string.IsNullOrEmpty(email) && email.Contains("@") && email.Contains("."))
                {
                    if (await this.SendSingleCallReportAsync(email) == false)
                    {
                        await ToastBar.ShowAsync("Email failed.", 3000, true);
                    }
                    else
                    {
                        await ToastBar.ShowAsync("Success! Email sent.", 3000);
                    }

                    // The popup closes after a send that returns false as well as after a success,
                    // but stays open if an exception reaches the catch below.
                    await ClosePopup();
                }
                else
                {
                    InvalidEmailLabel.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await ToastBar.ShowAsync("Email failed.", 3000, true);
            }
        }

        #endregion

        #region Fields

        private readonly ReportApiService _reportApiService;
        #endregion

        #region Properties

        private int CallLogItemID { get; set; }
        private bool IncludeTranscript { get; set; }
        private CallType CallType { get; set; }

        #endregion

        #region Methods: Public

        public async Task<bool> SendSingleCallReportAsync(string toEmail)
        {
            try
            {
                // Each call type has its own report endpoint; any type not listed returns false,
                // so the user sees "Email failed.".
                switch (CallType)
                {
                    case CallType.Video:
                        var resultVideo = await _reportApiService.SendSingleVideoCallReportAsync(this.CallLogItemID, toEmail, this.IncludeTranscript);
                        return resultVideo.Success;
                    case CallType.Voicemail:
                        var resultVoicemail = await _reportApiService.SendSingleVideoVoicemailReportAsync(this.CallLogItemID, toEmail, this.IncludeTranscript);
                        return resultVoicemail.Success;
                    case CallType.Audio:
                        var resultAudio = await _reportApiService.SendSingleCallReportAsync(this.CallLogItemID, toEmail, this.IncludeTranscript);
                        return resultAudio.Success;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into false so the caller shows a failure toast
                // instead of the exception escaping.
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Because this is async void, a caller cannot await the close or catch its exceptions.
        /// </summary>
        public async void Close_Popup()
        {
            await ClosePopup();
        }

        #endregion
    }
}
