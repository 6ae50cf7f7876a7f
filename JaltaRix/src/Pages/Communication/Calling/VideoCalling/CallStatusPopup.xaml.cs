/*
 * Shows a popup that explains a video call's status in plain language. The constructor builds the
 * XAML controls, then maps the given status to a title and an explanation. SetStatusAndDetail
 * writes that pair into the two labels on the main thread.
 */
using JaltaRix.Controls.Pages;
using ALRITRA.Core.Models.VideoCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallStatusPopup : BasePopupPage
    {
        public CallStatusPopup(VideoCallStatus status)
        {
            // This must run before any SetStatusAndDetail call so the two labels exist when the
            // queued updates assign their text.
            InitializeComponent();

            switch (status)
            {
                case VideoCallStatus.Failed:
                    SetStatusAndDetail("Call Failed", "A call has failed when an error has occurred. This can happen for a number of reasons, including poor internet connection.");
                    break;
                case VideoCallStatus.Cancelled:
                    SetStatusAndDetail("Dropped Call", "A dropped call is a call that has been abandoned by the initiating party before the receiving party has joined.");
                    break;
                case VideoCallStatus.Missed:
                    SetStatusAndDetail("Unanswered Call", "An unanswered call is a call that was not answered by the receiving party.");
                    break;
                case VideoCallStatus.Rejected:
                    SetStatusAndDetail("Declined Call", "A declined call is a call that has been rejected by the receiving party.");
                    break;
                // Both lost-internet statuses share one message, so the popup does not say which
                // side dropped.
                case VideoCallStatus.ReceiverLostInternet:
                case VideoCallStatus.InitiatorLostInternet:
                    SetStatusAndDetail("Disconnected Call", "A disconnected call is a call where a participant lost connection.");
                    break;
                // Accepted and Initiated set the detail label to empty text, so only the title
                // carries information.
                case VideoCallStatus.Accepted:
                    SetStatusAndDetail("Accepted Call", "");
                    break;
                case VideoCallStatus.CompletedFromInitiator:
                case VideoCallStatus.CompletedFromReceiver:
                // InitiatorDisconnected is shown as a completed call, not as a disconnected one.
                case VideoCallStatus.InitiatorDisconnected:
                case VideoCallStatus.CompletedFromBoth:
                    SetStatusAndDetail("Completed Call", "A Completed call is a call that was placed and finished successfully");
                    break;
                case VideoCallStatus.Initiated:
                    SetStatusAndDetail("Call Started", "");
                    break;
                // Any other status leaves both labels untouched.
                default:
                    break;
            }
        }

        void SetStatusAndDetail(string status, string detail)
        {
            // The label updates are queued onto the UI thread, so the popup may be built from any
            // thread without touching the controls off it.
            Device.BeginInvokeOnMainThread(() => {
                CallStatusLabel.Text = status;
                CallStatusDetailLabel.Text = detail;
            });
        }
    }
}
