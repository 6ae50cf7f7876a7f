/*
 * Turns the call events a video call manager reports into changes on one page. Status text, timer
 * text and remote-video visibility go to the labels the page supplies. Every label change is
 * posted to the main thread. Errors, timeouts and declines show an alert and then leave through
 * the page's leavePage callback. The two button-state reports are passed on to the page's own
 * callbacks, which choose their thread. The constructor stores each argument as given.
 */
using System;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using JaltaRix.Interfaces.VideoCalling;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    /// <summary>
    /// What a video call page of either layout shows of the call its manager reports (waiting room,
    /// timer, media state, errors). The page gives its labels, its way out of the call and how its
    /// own video and mute buttons show their state.
    /// </summary>
    public class VideoCallPageUIManager : IVideoCallUIManager
    {
        private readonly Page _page;
        private readonly Label _statusLabel;
        private readonly Label _callTimerLabel;
        private readonly Label _remoteVideoOffLabel;
        private readonly Func<Task> _leavePage;
        private readonly Action<bool> _setLocalVideoEnabled;
        private readonly Action<bool> _setAudioMutedButtonState;

        public VideoCallPageUIManager(Page page, Label statusLabel, Label callTimerLabel, Label remoteVideoOffLabel,
            Func<Task> leavePage, Action<bool> setLocalVideoEnabled, Action<bool> setAudioMutedButtonState)
        {
            _page = page;
            _statusLabel = statusLabel;
            _callTimerLabel = callTimerLabel;
            _remoteVideoOffLabel = remoteVideoOffLabel;
            _leavePage = leavePage;
            _setLocalVideoEnabled = setLocalVideoEnabled;
            _setAudioMutedButtonState = setAudioMutedButtonState;
        }

        /// <summary>
        /// The error value is not used; only the message is shown. The task is discarded, so this
        /// returns before the alert is dismissed.
        /// </summary>
        public void OnCreateRoomError(CreateRoomError error, string errorMessage)
        {
            _ = ExitAndShowError("Call Failed", errorMessage);
        }

        public void OnJoinRoomError(JoinRoomError error, string errorMessage)
        {
            _ = ExitAndShowError("Call Failed", errorMessage);
        }

        public void SetWaitingRoomStarted()
        {
            SetStatus("Waiting for your co-parent to join...");
        }

        /// <summary>
        /// The caller's await ends only after the user has closed the alert and leavePage has
        /// finished.
        /// </summary>
        public async Task OnWaitingRoomTimedOut()
        {
            await ExitAndShowError("No Answer", "Your co-parent did not join the call.");
        }

        public async Task OnWaitingRoomDeclined()
        {
            await ExitAndShowError("Call Declined", "Your co-parent declined the call.");
        }

        /// <summary>
        /// The manager may call this from any thread; the text is set on the main thread.
        /// </summary>
        public void OnCallLengthTimerUpdate(string text)
        {
            Device.BeginInvokeOnMainThread(() => _callTimerLabel.Text = text);
        }

        /// <summary>
        /// The alert is posted and not awaited, so this returns at once and the call goes on while
        /// the alert shows.
        /// </summary>
        public void OnCallBalanceWarning()
        {
            Device.BeginInvokeOnMainThread(async () =>
                await _page.DisplayAlert("Calling Minutes", "Your calling minutes are almost used up.", "OK"));
        }

        public void OnMidcallState()
        {
            SetStatus("Connected");
        }

        public void OnUpstreamFailed()
        {
            SetStatus("Your video could not be sent.");
        }

        public void OnDownstreamFailed()
        {
            SetStatus("Your co-parent's video could not be received.");
        }

        /// <summary>
        /// The alert comes first and leaving second, and both run inside one main-thread call. The
        /// returned task completes only when leaving has finished.
        /// </summary>
        public async Task ExitAndShowError(string errorTitle, string errorMessage)
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await _page.DisplayAlert(errorTitle, errorMessage, "OK");
                await _leavePage();
            });
        }

        public async Task OnCompleteCall_Async()
        {
            // Leaves with no alert. The Func<Task> overload waits for leavePage's task.
            await Device.InvokeOnMainThreadAsync(_leavePage);
        }

        /// <summary>
        /// No main-thread posting here; VideoCallPage's callback does its own.
        /// </summary>
        public void SetLocalVideoEnabled(bool enabled)
        {
            _setLocalVideoEnabled(enabled);
        }

        public void SetRemoteVideoEnabled(bool enabled)
        {
            // The label is inverted: enabled = false shows the video-off text.
            Device.BeginInvokeOnMainThread(() => _remoteVideoOffLabel.IsVisible = !enabled);
        }

        public void SetAudioMutedButtonState(bool muted)
        {
            _setAudioMutedButtonState(muted);
        }

        /// <summary>
        /// Waiting, connected and failure messages all share this one label, so each replaces the
        /// one before.
        /// </summary>
        private void SetStatus(string text)
        {
            Device.BeginInvokeOnMainThread(() => _statusLabel.Text = text);
        }
    }
}
