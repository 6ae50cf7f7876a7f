/*
 * Shows the details of one call-log item and plays its recording. GetViewModelDataFromApi_Async
 * loads the call through CallingApiService. For subscription tier 2 or higher it also loads
 * recording info, transcript segments and, if needed, the transcript job status, all into
 * PhoneCallDetailsPageViewModel. SetOrUpdateView_UI then turns that view model into labels, the
 * action area and the transcript list. BackgroundPlayer streams the recording from a URL that is
 * fetched once and cached in Mp3Url. Playback starts from the play button, from a tapped
 * transcript segment, or from a "SkipToTime" MessagingCenter message received while the page is
 * visible.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static JaltaRix.Helpers.DownloadHelper;
using JaltaRix.XamarinCore.Controls.Custom;
using System.Linq;
using System.Timers;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    public partial class iOSPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// Read once in the constructor. Tier 2 or higher unlocks the recording and transcript
        /// fetches and UI here, and is passed on to the action popover.
        /// </summary>
        private readonly ALRITRA.Core.Models.Subscription.Subscription _subscriptionInfo;
        private readonly CallingApiService _callingApiService;
        /// <summary>
        /// Key for every fetch in this class except the transcript job status, which is keyed by
        /// the call's RecordingSid.
        /// </summary>
        private int CallLogItemId { get; set; }
        /// <summary>
        /// Blocks a second download sheet while the recording URL for the first is still being
        /// fetched.
        /// </summary>
        private bool ShowingPopup { get; set; }

        /// <summary>
        /// Filled by the first successful URL fetch in PlayRecording and reused by every later play
        /// while the page lives.
        /// </summary>
        private string Mp3Url { get; set; }
        private float? SkipToTime { get; set; }
        /// <summary>
        /// Decides whether the play button pauses or plays. SetAudioPlaying sets it to true and
        /// SetAudioPaused sets it to false.
        /// </summary>
        private bool _playingRecording { get; set; }

        public iOSPhoneCallDetailsPage(int callLogItemId, bool fromConversation = false) : base(false, true, true)
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            InitializeComponent();
            _subscriptionInfo = UserData.ActiveSubscription;
            CallLogItemId = callLogItemId;

            // Opened from a conversation, the page hides the button that would lead into a
            // conversation.
            if (fromConversation)
            {
                ConversationActionButton.IsVisible = false;
            }

            // Runs after CallLogItemId and _subscriptionInfo are assigned, and the fetch methods
            // below read both.
            GetViewModelData();
        }

        #region GetViewModelData & Processing

        protected override void InitViewModel()
        {
            ViewModel = new PhoneCallDetailsPageViewModel();
        }

        /// <summary>
        /// The call is fetched first because GetCallLogRecordingInfo writes into ViewModel.Call and
        /// the job-status fetch reads its RecordingSid. Example: tier 2, the call loads, recording
        /// info fails and there are no segments. The job status is then fetched and the method
        /// returns true, since only the call fetch decides the result on that path.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                var fetchedCall = await GetCallLogAsync();
                if (_subscriptionInfo.Tier >= 2)
                {
                    var fetchedCallLogRecordingInfo = await GetCallLogRecordingInfo();
                    var fetchedSegments = await GetTranscriptSegmentsAsync();
                    // Once segments exist, all three fetches must have succeeded, and no
                    // job-status request is made.
                    if (ViewModel.TranscriptSegmentsDisplay.Count > 0)
                    {
                        return fetchedCall && fetchedSegments && fetchedCallLogRecordingInfo;
                    }

                    // The result is not checked. Only the stored TranscriptJobStatus matters,
                    // because it drives the error panel.
                    await GetTranscriptJobStatusAsync();
                }

                return fetchedCall;
            }
            catch (Exception e)
            {
                // Any exception is reported and counted as a failed load.
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            // A reset simply refetches. TranscriptSegmentsDisplay is only replaced when the new
            // list is non-empty, so an earlier transcript can survive a reset.
            return await GetViewModelDataFromApi_Async();
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // There is no processing step, because SetOrUpdateView_UI reads the view model
            // directly.
            return Task.CompletedTask;
        }

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            // An exception here is reported, and whatever was set before it stays on screen.
            try
            {
                LoadingIndicator.IsVisible = false;

                SetCallDirectionIcon();
                SetCallDirectionLabel();
                DisplayName.Text = ViewModel.Call.ToName;
                SetCallDateTimeLabel();

                // These two conditions are complements, so the action area is shown only when both
                // call legs were accepted.
                if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                {
                    SetActionButtonArea(true);
                }

                if (!ViewModel.Call.IsFirstLegAccepted 
                    || !ViewModel.Call.IsSecondLegAccepted)
                {
                    SetActionButtonArea(false);
                }

                if (_subscriptionInfo.Tier >= 2)
                {
                    // The recording player, search bar and transcript list are shown only for
                    // calls whose second leg was accepted.
                    if (ViewModel.Call.IsSecondLegAccepted)
                    {
                        if (ViewModel.TranscriptSegmentsDisplay.Any())
                        {
                            var segmentPair = ViewModel.TranscriptSegmentsDisplay.First();
                            // The selector receives the first segment's speaker before that
                            // segment may be renamed below, so it keeps the original name.
                            TranscriptSegmentTemplateSelector.Speaker = segmentPair.SpeakerName;
                            // Only the first segment is checked. If its text contains either
                            // phrase, it is relabelled with the speaker "System".
                            if (segmentPair.SegmentText.Contains("dranevel") || segmentPair.SegmentText.Contains("recorded by"))
                            {
                                segmentPair.SpeakerName = "System";
                            }
                        }

                        RecordingInformationLayout.IsVisible = true;
                        UpdateRecordingDetails();

                        TranscriptSearchBar.IsVisible = true;
                        // Binds the full list. The search handlers swap in filtered copies and
                        // bind this list again when the search is cleared.
                        TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                    }

                    // Runs even when the second leg was not accepted. "in_progress" gives the wait
                    // message, and any other non-blank status gives the error text.
                    if (!ViewModel.TranscriptSegmentsDisplay.Any() && !string.IsNullOrWhiteSpace(ViewModel.TranscriptJobStatus))
                    {
                        var title = ViewModel.TranscriptJobStatus == "in_progress"
                            ? "Generating Transcript"
                            : "Error Generating Transcript";

                        var subtitle = ViewModel.TranscriptJobStatus == "in_progress"
                            ? "Your transcript is in the process of being created. Please come back later."
                            : "Please contact support";

                        ShowError(title, subtitle);
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public override void GetViewModelDataFromApiFailed_UI()
        {
            try
            {
                ShowError("An Error Has Occurred", "Please make sure you are connected to the Internet and try again.");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The float payload is a position in seconds, handed straight to PlayRecording.
                MessagingCenter.Subscribe<Application, float>(Application.Current, "SkipToTime", async (sender, param) =>
                {
                    await PlayRecording(param);
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Matches the subscription in OnAppearing, so appearing again does not stack handlers.
            MessagingCenter.Unsubscribe<Application, float>(Application.Current, "SkipToTime");
            try
            {
                // Stops audio as the page leaves view.
                BackgroundPlayer.Stop();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void UpdateRecordingDetails()
        {
            try
            {
                // An empty RecordingSid means no recording is available yet, so the label says so
                // and the play button is hidden.
                if (string.IsNullOrEmpty(ViewModel.Call.RecordingSid))
                {
                    RecordingLengthLabel.Text = "Generating Recording";
                    RecordingButton.IsVisible = false;
                }
                else
                {
                    // With a null duration the label keeps its earlier text.
                    if (ViewModel.Call.RecordingDuration != null)
                    {
                        CalculateDisplayDuration();
                    }

                    RecordingButton.IsVisible = true;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #region UI Setup

        private void SetCallDirectionIcon()
        {
            // A call addressed to the current user counts as inbound.
            CallDirectionIcon.Source = ViewModel.Call.ToUserID == AppSettings.UserID
                ? "call_inbound_green.png"
                : "outbound_call_icon_light_gray.png";
        }

        private void SetCallDirectionLabel()
        {
            try
            {
                // If the first leg was not accepted, the call is labelled failed whatever the
                // second leg did, so every combination of the two flags sets some text.
                if (ViewModel.Call.ToUserID == AppSettings.UserID)
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        CallDirectionLabel.Text = "Incoming Call";
                    }
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        CallDirectionLabel.Text = "Unanswered Incoming Call";
                    }
                    else if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        CallDirectionLabel.Text = "Failed Call";
                    }
                }
                else
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        CallDirectionLabel.Text = "Outgoing Call";
                    }
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        CallDirectionLabel.Text = "Unanswered Outgoing Call";
                    }
                    else if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        CallDirectionLabel.Text = "Failed Outgoing Call";
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetCallDateTimeLabel()
        {
            try
            {
                // With no start time both labels are left as they were.
                if (ViewModel.Call.StartTime is null)
                {
                    return;
                }

                // StartTime is treated as UTC and shown in the device's time zone.
                var local = TimeZoneInfo.ConvertTimeFromUtc(ViewModel.Call.StartTime.Value, TimeZoneInfo.Local);

                var day = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";

                CallDateLabel.Text = local.ToString(day) ?? "";
                // The time always uses a 12-hour pattern, so a local 14:05 shows as "2:05" with
                // the culture's PM designator, while the date follows the culture's short date
                // pattern.
                CallTimeLabel.Text = local.ToString("h:mm tt") ?? "";
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetActionButtonArea(bool isVisible)
        {
            ActionButtonArea.IsVisible = isVisible;

            // A call linked to a thread shows the thread subject and offers to view its messages.
            // Otherwise it offers to create a message.
            if (ViewModel.Call.ThreadID.HasValue)
            {
                CallThreadLayout.IsVisible = true;
                ThreadSubjectLabel.Text = ViewModel.Call.Subject;
                ConversationActionLabel.Text = "View Messages";
                ConversationActionIcon.Source = "comments_solid_green.png";
            }
            else
            {
                ConversationActionLabel.Text = "Create Message";
                ConversationActionIcon.Source = "comment_plus_darkteal.png";
            }
        }
        #endregion

        #region UI Actions

        /// <summary>
        /// Fetches a fresh URL on each tap instead of using Mp3Url, then offers a single download
        /// entry that saves the file as RecordingSid plus ".mp3".
        /// </summary>
        private async void RecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ShowingPopup)
                {
                    return;
                }
                ShowingPopup = true;

                var urlResult = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                if (urlResult.Success)
                {
                    var attachmentUrl = urlResult.Value.ToString();

                    var downloadText = Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";
                    var sheet = new ActionSheetConfig()
                        .SetCancel("Cancel")
                        .Add(downloadText, async () => await AttemptDownloadAsync(attachmentUrl, ViewModel.Call.RecordingSid + ".mp3"));

                    UserDialogs.Instance.ActionSheet(sheet);
                    // The guard only spans the URL fetch, so it is cleared as soon as the sheet is
                    // handed to UserDialogs.
                    ShowingPopup = false;
                }
                else
                {
                    // A failed URL fetch clears the guard without telling the user.
                    ShowingPopup = false;
                }
            }
            catch (Exception ex)
            {
                ShowingPopup = false;
                RaygunHelper.SendInBackground(ex);

                await UserDialogs.Instance.AlertAsync(
                    "Attachment Download Error",
                    "Unexpected error. Our support team has been notified.");
            }
        }

        private async void ActionButtonTapped(object sender, EventArgs e)
        {
            try
            {
                // The popover receives the call's item id and whether the subscription is tier 2
                // or higher.
                await ShowPopupPageAsync(new SingleCallRecordPopover(ViewModel.Call.ItemID, _subscriptionInfo.Tier >= 2));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PlayRecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Works as a toggle: play when not flagged as playing, otherwise pause and flip
                // the flag.
                if (!_playingRecording)
                {
                    await PlayRecording();
                }
                else
                {
                    BackgroundPlayer.Pause();
                    SetAudioPaused();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// If Mp3Url is still empty, the URL is fetched here. On failure an alert is shown and
        /// nothing plays.
        /// </summary>
        private async Task PlayRecording(float? skipToTime = null)
        {
            try
            {
                if (string.IsNullOrEmpty(Mp3Url))
                {
                    var urlResult = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                    if (urlResult.Success)
                    {
                        Mp3Url = urlResult.Value.ToString();
                    }
                    else
                    {
                        ShowErrorAlert("Error", "Could not play recording audio. Please try again.");
                        return;
                    }
                }

                // The source is set only once, so a plain play after a pause resumes from the
                // current position.
                if (BackgroundPlayer.Source is null)
                {
                    BackgroundPlayer.Source = Mp3Url;
                }

                if (skipToTime != null)
                {
                    // A segment stamped 12.5 seconds seeks to 00:00:12.5 before playing. Here Play
                    // is queued on the main thread, but the playing UI is set straight away.
                    BackgroundPlayer.Position = TimeSpan.FromSeconds((double)skipToTime);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BackgroundPlayer.Play();
                    });
                    SetAudioPlaying();
                    return;
                }
                BackgroundPlayer.Play();
                SetAudioPlaying();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void RestartRecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only rewinds to the start. A playing recording keeps playing, and a paused one
                // stays paused.
                BackgroundPlayer.Position = new TimeSpan(0);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region API Retrieval

        public async Task<bool> GetCallLogAsync()
        {
            try
            {
                var result = await _callingApiService.GetCallLogAsync(CallLogItemId);
                // Value is stored even when the call failed, and Success is what the caller sees.
                ViewModel.Call = result.Value;
                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetCallLogRecordingInfo()
        {
            try
            {
                // Merges the recording fields into the existing Call, so GetCallLogAsync must have
                // filled ViewModel.Call first.
                var result = await _callingApiService.GetCallLogRecordingInfoAsync(CallLogItemId);

                if (result.Success && result.Value != null)
                {
                    ViewModel.Call.RecordingSid = result.Value.RecordingSid;
                    ViewModel.Call.RecordingDuration = result.Value.RecordingDuration;
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetTranscriptSegmentsAsync()
        {
            try
            {
                var segmentResult = await _callingApiService.GetTranscriptSegmentsAsync(CallLogItemId);

                // Success is returned even when the list is null or empty, and in that case the
                // earlier segments stay in place.
                if (segmentResult.Success)
                {
                    if (segmentResult.Value != null)
                    {
                        if (segmentResult.Value.Count > 0)
                        {
                            ViewModel.TranscriptSegmentsDisplay =
                                new ObservableCollection<Segment>(segmentResult.Value);
                        }
                    }
                }

                return segmentResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetTranscriptJobStatusAsync()
        {
            try
            {
                // Keyed by RecordingSid rather than the call id.
                var result = await _callingApiService.GetTranscriptJobStatusAsync(ViewModel.Call.RecordingSid);

                if (result.Success)
                {
                    // A null value leaves the status null, so no transcript error panel is shown.
                    ViewModel.TranscriptJobStatus = result.Value?.ToString();
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        #endregion

        private void ShowError(string title, string subtitle)
        {
            // Marshalled to the main thread because callers may run after an await.
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptErrorView.IsVisible = true;
                TranscriptErrorTitle.Text = title;
                TranscriptErrorSubtitle.Text = subtitle;
            });
        }

        private static async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                // DownloadHelper does the transfer and shows the given progress text. Errors are
                // reported without an alert.
                await AttemptFileDownloadAsync($"Downloading \"{fileName}\".", url, fileName);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            try
            {
                // Filtering happens only on Completed. It is a case-insensitive substring match
                // copied into a new collection, so the view model's list is never changed.
                if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                {
                    var filteredList =
                        new ObservableCollection<Segment>(
                            ViewModel.TranscriptSegmentsDisplay.Where(x => ContainsIgnoreCase(x.SegmentText, SearchEntry.Text)));
                    TranscriptCollectionView.ItemsSource = filteredList;
                }
                else
                {
                    // Blank or whitespace search text brings back the full transcript.
                    TranscriptCollectionView.ItemsSource =
                       ViewModel.TranscriptSegmentsDisplay;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The clear button shows only while there is text. Emptying the text restores the
                // full list without waiting for Completed.
                ClearSearch.IsVisible = e.NewTextValue.Length > 0;
                if (!ClearSearch.IsVisible)
                {
                    TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Setting Text also raises TextChanged, which hides the clear button.
                SearchEntry.Text = "";
                TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public bool ContainsIgnoreCase(string source, string toCheck)
        {
            // A null source gives a null comparison, which is false, so it does not match.
            // Example: "Hello World" against "world" finds index 6 and matches.
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public void CalculateDisplayDuration()
        {
            try
            {
                RecordingLengthLabel.Text = string.Empty;
                // With a whole-number 3725: hours 1, minutes (3725 % 3600) / 60 = 2, seconds 3725
                // % 60 = 5, which reads "1 hour, 2 minutes, 5 seconds".
                var hours = ViewModel.Call.RecordingDuration / (3600);
                var minutes = (ViewModel.Call.RecordingDuration % 3600) / 60;
                var seconds = ViewModel.Call.RecordingDuration % 60;

                var displayHours = hours >= 1;
                var displayMinutes = minutes >= 1;
                var displaySeconds = seconds >= 1;

                StringBuilder builder = new StringBuilder();

                builder.Append(displayHours ? $"{hours} hour{((hours > 1) ? "s" : "")}" : "");
                // Separators go only between two shown parts, so 3605 reads "1 hour, 5 seconds"
                // and 0 gives an empty label.
                builder.Append(displayHours && displayMinutes ? ", " : "");

                builder.Append(displayMinutes ? $"{minutes} minute{((minutes > 1) ? "s" : "")}" : "");
                builder.Append((displayHours || displayMinutes) && displaySeconds ? ", " : "");

                builder.Append(displaySeconds ? $"{seconds} second{((seconds > 1) ? "s" : "")}" : "");

                RecordingLengthLabel.Text = builder.ToString();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing the selection below raises this event again, and this return ends that
                // second pass.
                if (TranscriptCollectionView.SelectedItem is null)
                {
                    return;
                }
                var item = TranscriptCollectionView.SelectedItem as Segment;

                await PlayRecording(item.TS);
                // Clears the selection so the same segment can be tapped again to replay it.
                TranscriptCollectionView.SelectedItem = null;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void BackgroundPlayer_MediaEnded(object sender, EventArgs e)
        {
            // These media events only write to the console.
            Console.WriteLine("BackgroundPlayer_MediaEnded");
        }

        private void BackgroundPlayer_MediaOpened(object sender, EventArgs e)
        {
            Console.WriteLine("BackgroundPlayer_MediaOpened");
        }

        private void BackgroundPlayer_MediaFailed(object sender, EventArgs e)
        {
            Console.WriteLine("BackgroundPlayer_MediaFailed");
        }

        private void BackgroundPlayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the Stopped state is handled here. Pausing is handled by the play button
            // through SetAudioPaused.
            if (e.PropertyName == nameof(BackgroundPlayer.CurrentState))
            {
                if (BackgroundPlayer.CurrentState == CustomMediaElementState.Stopped)
                {
                    SetAudioStopped();
                }
            }
        }

        private void SetAudioLoading()
        {
            // Shows a spinner and hides the restart button, queued on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                PlayStatusImage.Source = "v_spinner.gif";
                RestartRecordingButton.IsVisible = false;
            });
        }

        private void SetAudioPlaying()
        {
            // The flag is set synchronously and only the visuals are queued, so a quick second tap
            // already sees the playing state.
            _playingRecording = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                PlayStatusImage.Source = "pause_button_light_green.png";
                RestartRecordingButton.IsVisible = true;
            });
        }

        private void SetAudioPaused()
        {
            // Clears the flag so the next button tap plays again, and shows the play icon. The
            // restart button stays visible.
            _playingRecording = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                PlayStatusImage.Source = "play_button_light_green.png";
            });
        }
    }
}
