/*
 * Loads and shows the details of one video call or video voicemail: recording state, length,
 * status, transcript and a link to its message thread. The constructor builds the view model from
 * the item ID and type, then starts the load, whose overrides fill the view model through the
 * private loaders and then switch the loading, details and failure views. The two item types share
 * the Recording and Transcript fields, so the UI code reads them the same way for both. Playback
 * and download both get the recording address through GetPlaybackUrlAsync, which keeps it in the
 * view model after the first successful fetch.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.VideoCalling;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    public partial class VideoCallingDetailsPage : ViewModelContentPage<VideoCallingDetailsPageViewModel>
    {
        private readonly VideoCallingApiService _videoCallingApiService;

        /// <summary>
        /// Details of one video call (CallType.VideoCall) or video voicemail (CallType.Voicemail).
        /// </summary>
        public VideoCallingDetailsPage(int itemId, CallType callType) : base(false, false, false)
        {
            // Anything thrown while building the page is reported and swallowed, so the page still
            // opens but may stay on its loading view.
            try
            {
                _videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();

                // The item is known only here, so the view model is made here and not in
                // InitViewModel.
                ViewModel = new VideoCallingDetailsPageViewModel
                {
                    ItemId = itemId,
                    Type = callType
                };

                // InitializeComponent must run before GetViewModelData, because the UI overrides
                // set named controls that only exist after it.
                InitializeComponent();
                GetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region BaseMethodOverrides

        /// <summary>
        /// The item itself must load; a missing recording or transcript only shows as such.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            // With ConfigureAwait(false) the rest of this method may run off the UI thread, so it
            // only writes view-model data and touches no controls.
            try
            {
                // Voicemail path: only the voicemail item itself decides success, while the
                // recording and transcript loads run one after the other and their results are
                // ignored.
                if (ViewModel.Type == CallType.Voicemail)
                {
                    if (!await GetVideoVoicemail().ConfigureAwait(false))
                        return false;

                    // A failed recording or transcript load leaves its field null, which the UI
                    // shows as processing or as no transcript.
                    await GetVideoVoicemailRecording().ConfigureAwait(false);
                    await GetVideoVoicemailTranscript().ConfigureAwait(false);
                    return true;
                }

                // Call path: the same shape as the voicemail path, using the video-call endpoints.
                var callResult = await _videoCallingApiService.GetVideoCallAsync(new GetItemIDRequest { ItemID = ViewModel.ItemId }).ConfigureAwait(false);
                if (!callResult.Success)
                    return false;

                ViewModel.VideoCall = callResult.Value;

                await GetVideoCallRecording().ConfigureAwait(false);
                await GetVideoCallTranscript().ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// No processing step is needed; the loaders already put their results straight into the
        /// view model.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            return Task.CompletedTask;
        }

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            try
            {
                // Each value below is taken from whichever item type was loaded and is null when
                // that item is missing.
                var isVoicemail = ViewModel.Type == CallType.Voicemail;
                var created = isVoicemail ? ViewModel.VideoVoicemail?.CreatedWhen : ViewModel.VideoCall?.CreatedWhen;
                var status = isVoicemail ? ViewModel.VideoVoicemail?.Status : ViewModel.VideoCall?.Status;
                var start = isVoicemail ? ViewModel.VideoVoicemail?.StartTime : ViewModel.VideoCall?.StartTime;
                var end = isVoicemail ? ViewModel.VideoVoicemail?.EndTime : ViewModel.VideoCall?.EndTime;

                // The date uses an abbreviated month, the day and a four-digit year; the time uses
                // a 12-hour clock with AM or PM, such as 3:07 PM.
                DebugCallIDLabel.Text = $"ID: {ViewModel.ItemId}";
                CoparentNameLabel.Text = UserData.CoparentName;
                CallStatusLabel.Text = isVoicemail ? "Voicemail" : status?.ToString();
                CreatedDateLabel.Text = created?.LocalDateTime.ToString("MMM d, yyyy");
                CreatedTimeLabel.Text = created?.LocalDateTime.ToString("h:mm tt");

                // A voicemail keeps its length; a call has it from its start and end.
                TimeSpan? duration = isVoicemail && ViewModel.VideoVoicemail?.Duration != null
                    ? TimeSpan.FromSeconds(ViewModel.VideoVoicemail.Duration.Value)
                    : end - start;
                // mm\:ss shows only the minutes component and the seconds, so a start of 10:00:00
                // and an end of 10:02:30 give 02:30; if either end is null the subtraction is null
                // and the label is blank.
                RecordingDurationLabel.Text = duration.HasValue ? duration.Value.ToString(@"mm\:ss") : string.Empty;

                // Without a recording yet, the call is still being processed on the server.
                var hasRecording = ViewModel.Recording != null;
                // Exactly one of the recording details and the processing layout is visible.
                RecordingDetails.IsVisible = hasRecording;
                ProcessingLayout.IsVisible = !hasRecording;

                // A loaded but empty transcript counts as no transcript.
                var hasTranscript = ViewModel.Transcript != null && ViewModel.Transcript.Count > 0;
                TranscriptView.IsVisible = hasTranscript;
                // The no-transcript message appears only when there is a recording; without one,
                // neither transcript view shows and the processing layout stands in for both.
                TranscriptErrorView.IsVisible = !hasTranscript && hasRecording;
                TranscriptErrorTitle.Text = "No Transcript";
                TranscriptErrorSubtitle.Text = "There is no transcript for this recording.";
                if (hasTranscript)
                {
                    // Binds the full transcript; a search filter is applied later through
                    // FilterTranscript.
                    TranscriptCollectionView.ItemsSource = ViewModel.Transcript;
                }

                // A voicemail left in a conversation links back to it.
                ConversationActionButton.IsVisible = ViewModel.VideoVoicemail?.ThreadID != null;
                // The label text is set on every update, even while the button is hidden.
                ConversationActionLabel.Text = "View Messages";

                // The details view is shown last, after every label and section has been set.
                LoadingIndicator.IsVisible = false;
                FailedToLoadView.IsVisible = false;
                CallDetailsView.IsVisible = true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Hides both the loader and the details so that only the failure view with its retry
        /// button remains.
        /// </summary>
        public override void GetViewModelDataFromApiFailed_UI()
        {
            LoadingIndicator.IsVisible = false;
            CallDetailsView.IsVisible = false;
            FailedToLoadView.IsVisible = true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Shows the loader again and reruns the whole load, including the item, recording and
        /// transcript.
        /// </summary>
        private void RetryButton_Clicked(object sender, EventArgs e)
        {
            FailedToLoadView.IsVisible = false;
            LoadingIndicator.IsVisible = true;
            GetViewModelData();
        }

        /// <summary>
        /// The filter is applied only when the entry is completed; typing alone does not narrow the
        /// list.
        /// </summary>
        private void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            FilterTranscript(SearchEntry.Text);
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ClearSearch.IsVisible = !string.IsNullOrEmpty(e.NewTextValue);

            // Emptying the field shows the whole transcript again.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                // Resets straight away on an empty field, so the user needs no second completion
                // to see the whole transcript.
                FilterTranscript(null);
            }
        }

        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            SearchEntry.Text = string.Empty;
            // Called directly, so the full list comes back even when the text was already empty
            // and setting it raises no change.
            FilterTranscript(null);
        }

        private void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rows are not selectable; the selection is cleared so the highlight goes away.
            TranscriptCollectionView.SelectedItem = null;
        }

        private void ConversationActionTapped(object sender, EventArgs e)
        {
            try
            {
                var threadID = ViewModel.VideoVoicemail?.ThreadID;
                if (threadID == null)
                    return;

                // Opens the messages page with the thread ID as NavigateToThreadItemID, so it goes
                // to the thread this voicemail was left in.
                SetRootNavigationPage(new MessagesPage(new MessagesPageParams { NavigateToThreadItemID = threadID }));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PlayVideoButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A null address means GetPlaybackUrlAsync has already told the user, so the tap
                // just ends here.
                var url = await GetPlaybackUrlAsync();
                if (url == null)
                    return;

                await PushNavigationPage(new VideoPlaybackPage(url));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DownloadVideoButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                var url = await GetPlaybackUrlAsync();
                if (url == null)
                    return;

                // Hands the address to the device through Xamarin.Essentials Launcher; a malformed
                // address makes the Uri constructor throw, which is caught and reported below.
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SendRecordButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The flag is true only when a transcript is loaded and has segments; a null
                // transcript gives a null count, and that comparison is false.
                await ShowPopupPageAsync(new SendRecordPopup(ViewModel.Type, ViewModel.ItemId, ViewModel.Transcript?.Count > 0));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void Status_Tapped(object sender, EventArgs e)
        {
            // Shows the status label as it stands, with an empty message when no status is known.
            await DisplayAlert("Call Status", CallStatusLabel.Text ?? string.Empty, "OK");
        }

        #endregion

        /// <summary>
        /// Returns when there is no transcript, since there is nothing to filter and the transcript
        /// views are hidden.
        /// </summary>
        private void FilterTranscript(string term)
        {
            if (ViewModel.Transcript == null)
                return;

            // A blank or whitespace-only term restores the full list; any other term binds a new
            // filtered copy, so ViewModel.Transcript itself is never narrowed and clearing the
            // search can always restore it.
            TranscriptCollectionView.ItemsSource = string.IsNullOrWhiteSpace(term)
                ? ViewModel.Transcript
                : new ObservableCollection<Segment>(ViewModel.Transcript.Where(x => x.SegmentText.ContainsIgnoreCase(term)));
        }

        /// <summary>
        /// The address is fetched once and kept; a failed fetch tells the user.
        /// </summary>
        private async Task<string> GetPlaybackUrlAsync()
        {
            // A kept address returns at once with no network call, so only the first play or
            // download tap waits on the server.
            if (!string.IsNullOrEmpty(ViewModel.VideoBlobUrl))
                return ViewModel.VideoBlobUrl;

            // GetRecordingUrl does not catch exceptions, so a thrown error skips the alert below
            // and ends in the tap handler's catch, where it is reported.
            var result = await GetRecordingUrl();
            // A successful response with an empty address is treated the same as a failure.
            if (!result.Success || string.IsNullOrEmpty(ViewModel.VideoBlobUrl))
            {
                await DisplayAlert("Video Unavailable", "The video for this call could not be loaded. Please try again.", "OK");
                return null;
            }

            return ViewModel.VideoBlobUrl;
        }

        //GET VIDEOCALL VOICEMAIL
        public async Task<bool> GetVideoVoicemail()
        {
            try
            {
                // Every loader sends ViewModel.ItemId, so it must be set before any of them is
                // called.
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // The result fields used are Success and Value; Value is read only when Success is
                // true.
                var result = await _videoCallingApiService.GetVideoVoicemailAsync(request);

                // On failure the view model keeps its previous value, and the caller only sees
                // false.
                if (result.Success)
                {
                    ViewModel.VideoVoicemail = result.Value;
                }

                return result.Success;
            }
            catch (Exception e)
            {
                // Reports the exception in the background and returns false, so callers get the
                // same result as for an unsuccessful response.
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        
        // GET VIDEO CALL RECORDING
        public async Task<bool> GetVideoCallRecording()
        {
            try
            {
                // Uses the same ItemID request as the item load, sent to the video-call recording
                // endpoint.
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // Shares ViewModel.Recording with GetVideoVoicemailRecording, and whichever call
                // succeeds last sets the value.
                var result = await _videoCallingApiService.GetVideoCallRecordingAsync(request);

                if (result.Success)
                {
                    // A failed response leaves any earlier recording in place, so a retry that
                    // fails here still shows the old recording.
                    ViewModel.Recording = result.Value;
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        
        // GET VIDEO VOICEMAIL RECORDING
        public async Task<bool> GetVideoVoicemailRecording()
        {
            try
            {
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // The voicemail counterpart of GetVideoCallRecording, sent to the voicemail
                // recording endpoint.
                var result = await _videoCallingApiService.GetVideoVoicemailRecordingAsync(request);

                if (result.Success)
                {
                    ViewModel.Recording = result.Value;
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        
        // GET VIDEO CALL TRANSCRIPT
        public async Task<bool> GetVideoCallTranscript()
        {
            try
            {
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // A failed response keeps any earlier transcript and its current binding
                // untouched.
                var result = await _videoCallingApiService.GetVideoCallTranscriptAsync(request);

                if (result.Success)
                {
                    // Copies the segments into a new ObservableCollection, replacing the previous
                    // one, so bindings pick up the new instance.
                    ViewModel.Transcript = new System.Collections.ObjectModel.ObservableCollection<ALRITRA.Core.ThirdParty.Rev.Segment>(
                        result.Value);
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        
        // GET VIDEO VOICEMAIL TRANSCRIPT
        public async Task<bool> GetVideoVoicemailTranscript()
        {
            try
            {
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // The voicemail counterpart of GetVideoCallTranscript, sent to the voicemail
                // transcript endpoint.
                var result = await _videoCallingApiService.GetVideoVoicemailTranscriptAsync(request);

                if (result.Success)
                {
                    // Shares ViewModel.Transcript with GetVideoCallTranscript, and whichever call
                    // succeeds last sets the value.
                    ViewModel.Transcript = new System.Collections.ObjectModel.ObservableCollection<ALRITRA.Core.ThirdParty.Rev.Segment>(
                        result.Value);
                }

                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        
        //Get Expiring Url
        public async Task<GetRecordingUrlResult> GetRecordingUrl()
        {
            // Unlike the other loaders, this method has no try/catch, so API exceptions reach the
            // caller and are not reported to Raygun. The whole result is returned, not a bool, so
            // callers can read its fields.
            var channel = ViewModel.Channel;
            // Unlike every other loader, the request is keyed by ViewModel.Channel, not by ItemId.
            var request = new GetRecordingUrlRequest
            {
                Channel = channel
            };

            var result = await _videoCallingApiService.GetRecordingUrlAsync(request);
            
            if (result.Success)
            {
                // The link is time-limited, so callers should fetch it again instead of reusing a
                // stored VideoBlobUrl after it expires.
                ViewModel.VideoBlobUrl = result.Value;

            }

            // The result comes back even on failure, and then VideoBlobUrl keeps whatever value it
            // had before.
            return result;
        }
    }
}
