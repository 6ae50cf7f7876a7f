/*
 * Shows one phone call log entry: its direction, the other party's name, the local start date and
 * time, and a conversation action. For subscription tier 2 and above it also shows the recording
 * length and a searchable transcript, and plays the recording through BackgroundPlayer.
 * GetViewModelDataFromApi_Async fills ViewModel.Call and the transcript fields, and
 * SetOrUpdateView_UI reads them to build the view. The call log must load first, because the
 * recording lookup writes into ViewModel.Call and the transcript job lookup uses the RecordingSid
 * it stores. Playback state is shared through Mp3Url, which caches the recording URL, and
 * _playingRecording, which decides whether the play button plays or pauses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Pages.Subscription;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Exponea;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AndroidPhoneCallDetailsPage : TPControls.ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        // FIELDS **********************************************************************************
        private readonly ALRITRA.Core.Models.Subscription.Subscription _subscriptionInfo;
        private readonly CallingApiService _callingApiService;

        // PROPERTIES ******************************************************************************
        private int CallLogItemId { get; set; }
        /// <summary>
        /// Blocks a second tap on the recording button from opening another action sheet while the
        /// recording URL request is still pending.
        /// </summary>
        private bool ShowingPopup { get; set; } = false;
        /// <summary>
        /// The recording URL is fetched on the first play and reused for later plays; it stays
        /// empty if that fetch fails, so the next play tries again.
        /// </summary>
        private string Mp3Url { get; set; }
        private float? SkipToTime { get; set; }
        /// <summary>
        /// Set by SetAudioPlaying and cleared by SetAudioPaused; PlayRecordingButton_Clicked reads
        /// it to choose between play and pause.
        /// </summary>
        private bool _playingRecording { get; set; }

        // CONSTRUCTOR AND METHOD ASSIGNMENTS ******************************************************
        public AndroidPhoneCallDetailsPage(int callLogItemId, bool fromConversation = false) : base(false, true, true)
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();

            InitializeComponent();

            _subscriptionInfo = UserData.ActiveSubscription;
            CallLogItemId = callLogItemId;

            if (fromConversation) ConversationActionButton.IsVisible = false;

            // Runs after CallLogItemId is assigned, because the API methods read it.
            GetViewModelData();
        }

        protected override void InitViewModel()
        {
            ViewModel = new PhoneCallDetailsPageViewModel();
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                var fetchedCall = await GetCallLogAsync();
                // Recording and transcript lookups happen only for tier 2 and above; on lower
                // tiers only the call log's result is returned.
                if (_subscriptionInfo.Tier >= 2)
                {
                    var fetchedCallLogRecordingInfo = await GetCallLogRecordingInfo();
                    var fetchedTranscriptSegments = await GetTranscriptSegmentsAsync();
                    // With segments present, the result is true only if all three lookups
                    // succeeded. With none, the job status is fetched to explain why, and only the
                    // call log result is returned. Example: the call loads, the recording info
                    // fails and there are no segments, so the method returns true.
                    if (ViewModel.TranscriptSegmentsDisplay.Count > 0) return fetchedCall && fetchedTranscriptSegments && fetchedCallLogRecordingInfo;
                    else await GetTranscriptJobStatusAsync();
                }

                return fetchedCall;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// A reset refetches everything in the same way as the first load.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async() => await GetViewModelDataFromApi_Async();

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false) => Task.CompletedTask;

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            try
            {
                // UI Stuff
                LoadingIndicator.IsVisible = false;

                SetCallDirectionIcon();
                SetCallDirectionLabel();
                DisplayName.Text = ViewModel.Call.ToName;
                SetCallDateTimeLabel();

                // Action Button
                if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    SetActionButtonArea(true);

                if (!ViewModel.Call.IsFirstLegAccepted || !ViewModel.Call.IsSecondLegAccepted)
                    SetActionButtonArea(false);

                // Do these things if Subscription is >= 2
                if (_subscriptionInfo.Tier >= 2)
                {
                    // Transcripts & Recording
                    if (ViewModel.Call.IsSecondLegAccepted)
                    {
                        // The first segment's speaker name goes to the template selector before it
                        // may be relabelled below.
                        if (ViewModel.TranscriptSegmentsDisplay.Any())
                        {
                            var firstSegment = ViewModel.TranscriptSegmentsDisplay.First();
                            TranscriptSegmentTemplateSelector.Speaker = firstSegment.SpeakerName;

                            // A first segment containing either marker phrase is labelled "System"
                            // instead of with a caller's name.
                            if (firstSegment.SegmentText.Contains("dranevel") || firstSegment.SegmentText.Contains("recorded by"))
                            {
                                firstSegment.SpeakerName = "System";
                            }
                        }

                        // The recording panel, search bar and transcript list appear only when the
                        // second leg was accepted.
                        RecordingInformationLayout.IsVisible = true;
                        UpdateRecordingDetails();

                        TranscriptSearchBar.IsVisible = true;
                        TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                    }

                    // The status message appears only when there are no segments and a status
                    // string exists. "in_progress" gives the waiting message; any other non-blank
                    // status gives the error text.
                    if (!ViewModel.TranscriptSegmentsDisplay.Any() && !string.IsNullOrWhiteSpace(ViewModel.TranscriptJobStatus))
                    {
                        var title = ViewModel.TranscriptJobStatus ==  "in_progress" ? "Generating Transcript" : "Error Generating Transcript";
                        var subtitle = ViewModel.TranscriptJobStatus == "in_progress" ? "Your transcript is in the process of being created. Please come back later." : "Please contact support";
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

                // The float is a position in seconds, and playback jumps there. Each appearance
                // subscribes again, so the unsubscribe in OnDisappearing keeps handlers from
                // piling up.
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

            MessagingCenter.Unsubscribe<Application, float>(Application.Current, "SkipToTime");

            try
            {
                // Leaving the page stops the audio so it does not keep playing in the background.
                BackgroundPlayer.Stop();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

        }

        // DISPLAY METHODS *****************************************************************************
        private void UpdateRecordingDetails()
        {
            try
            {
                // An empty RecordingSid means the recording is not ready yet, so a placeholder is
                // shown and the button stays hidden.
                if (string.IsNullOrEmpty(ViewModel.Call.RecordingSid))
                {
                    RecordingLengthLabel.Text = "Generating Recording";
                    RecordingButton.IsVisible = false;
                }
                else
                {
                    // Without a duration, the label keeps whatever text it already has.
                    if (ViewModel.Call.RecordingDuration.HasValue) CalculateDisplayDuration();
                    RecordingButton.IsVisible = true;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetCallDirectionIcon()
        {
            // The call counts as inbound when its recipient is the signed-in user; otherwise it is
            // shown as outbound.
            CallDirectionIcon.Source = ViewModel.Call.ToUserID == AppSettings.UserID ? "call_inbound_green.png" : "outbound_call_icon_light_gray.png";
        }
        private void SetCallDirectionLabel()
        {
            try
            {
                // The labels depend on which legs were accepted: both legs gives a completed call,
                // only the first gives unanswered, and no first leg gives failed.
                if (ViewModel.Call.ToUserID == AppSettings.UserID)
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted) CallDirectionLabel.Text = "Incoming Call";
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted) CallDirectionLabel.Text = "Unanswered Incoming Call";
                    else if (!ViewModel.Call.IsFirstLegAccepted) CallDirectionLabel.Text = "Failed Call";
                }
                else
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted) CallDirectionLabel.Text = "Outgoing Call";
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted) CallDirectionLabel.Text = "Unanswered Outgoing Call";
                    else if (!ViewModel.Call.IsFirstLegAccepted) CallDirectionLabel.Text = "Failed Outgoing Call";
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
                if (ViewModel.Call.StartTime is null)
                    return;

                // StartTime is treated as UTC and shifted to the device's local zone before
                // formatting.
                var startTime = TimeZoneInfo.ConvertTimeFromUtc(ViewModel.Call.StartTime.Value, TimeZoneInfo.Local);
                var datePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";

                CallDateLabel.Text = startTime.ToString(datePattern) ?? "";
                // The date follows the culture's short pattern, but the time is always 12-hour
                // with an AM/PM designator.
                CallTimeLabel.Text = startTime.ToString("h:mm tt") ?? "";
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Visibility comes from the argument, but the conversation label and icon are set in both
        /// cases. They match the branch ConversationActionTapped takes.
        /// </summary>
        private void SetActionButtonArea(bool isVisible)
        {
            ActionButtonArea.IsVisible = isVisible;

            // Where to navigate?
            if (ViewModel.Call.ThreadID != null)
            {
                // Use existing Conversation
                CallThreadLayout.IsVisible = true;
                ThreadSubjectLabel.Text = ViewModel.Call.Subject;

                ConversationActionLabel.Text = "View Messages";
                ConversationActionIcon.Source = "comments_solid_green.png";
            }
            else
            {
                // Create new Conversation
                ConversationActionLabel.Text = "Create Message";
                ConversationActionIcon.Source = "comment_plus_darkteal.png";
            }
        }

        // EVENTS **********************************************************************************
        // _playRecording Button OnClick
        private async void RecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ShowingPopup) return; // wait for the popup to resolve and set _showingPopup to false before generating new popup
                ShowingPopup = true;

                // This fetches a fresh URL on each tap rather than reusing Mp3Url.
                var urlResponse = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                if (urlResponse.Success)
                {
                    var attachmentUrl = urlResponse.Value.ToString();
                        
                    var downloadButtonText = Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";
                    var showAttachmentOptionsActionsSheetConfig = new ActionSheetConfig()
                        .SetCancel("Cancel", null, null)
                        .Add(downloadButtonText, async () => await AttemptDownloadAsync(attachmentUrl, ViewModel.Call.RecordingSid + ".mp3"), null);
                
                    // The non-async ActionSheet returns right away, so the flag is cleared
                    // straight after. The guard therefore covers only the URL request.
                    UserDialogs.Instance.ActionSheet(showAttachmentOptionsActionsSheetConfig);

                    ShowingPopup = false;
                }
                else ShowingPopup = false;
            }
            catch (Exception exception)
            {
                // The flag is reset here as well, so an error does not lock the button for the
                // rest of the page's life.
                ShowingPopup = false;
                RaygunHelper.SendInBackground(exception);
                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        // ActionButton OnClick
        private async void ActionButtonTapped(object sender, EventArgs e)
        {
            try
            {
                // The popover receives the call item id and whether the tier allows tier-2
                // features.
                await ShowPopupPageAsync(new SingleCallRecordPopover(ViewModel.Call.ItemID, _subscriptionInfo.Tier >= 2));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        // ConversationAction OnClick
        private async void ConversationActionTapped(object sender, EventArgs e)
        {
            try
            {
                // A call already in a conversation opens it; otherwise a new message about this
                // call starts.
                if (ViewModel.Call.ThreadID != null)
                {
                    // An existing thread replaces the navigation root with the messages page,
                    // opened at that thread. Otherwise a new-message page linked to this call is
                    // pushed on top.
                    SetRootNavigationPage(new MessagesPage(new MessagesPageParams { NavigateToThreadItemID = ViewModel.Call.ThreadID }));
                }
                else
                {
                    await PushNavigationPage(new NewMessagePage(phoneCallItemId: ViewModel.Call.ItemID));
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        // PlayRecordingButton & MediaElement OnClick & Get Recording
        private async void PlayRecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The same button toggles playback: it starts or resumes when not playing and
                // pauses when playing.
                if (!_playingRecording) await PlayRecording();
                else
                {
                    BackgroundPlayer.Pause();
                    SetAudioPaused();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Fetches and caches the recording URL if needed, sets it as the player source once, then
        /// starts playback, seeking first when a position is given.
        /// </summary>
        private async Task PlayRecording(float? skipToTime = null)
        {
            try
            {
                if (string.IsNullOrEmpty(Mp3Url))
                {
                    // Retrieve Recording SAS URL
                    var urlResponse = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                    if (urlResponse.Success)
                    {
                        Mp3Url = urlResponse.Value.ToString();
                    }
                    else
                    {
                        // Returning here leaves Mp3Url empty, so the next attempt fetches again.
                        ShowErrorAlert("Error",
                            "Could not play recording audio. Please try again.");

                        return;
                    }
                }

                // The source is set only once, so a resume after a pause continues from the paused
                // position.
                if (BackgroundPlayer.Source == null) BackgroundPlayer.Source = Mp3Url;
                
                if (skipToTime != null)
                {
                    // The position is set before Play. Example: a segment with TS 12.5 starts
                    // playback at 12.5 seconds.
                    BackgroundPlayer.Position = TimeSpan.FromSeconds(skipToTime.Value);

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
                // Seeking to zero does not change the play or pause state, or the button image.
                BackgroundPlayer.Position = new TimeSpan(0);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        // API METHODS ***************************************************************************
        public async Task<bool> GetCallLogAsync()
        {
            try
            {
                var response = await _callingApiService.GetCallLogAsync(CallLogItemId);
                // ViewModel.Call is assigned even when the request failed; the Success flag tells
                // the caller whether it can be used.
                ViewModel.Call = response.Value;
                return response.Success;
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
                var response = await _callingApiService.GetCallLogRecordingInfoAsync(CallLogItemId);

                // A failure returns false. A success with no value returns true and leaves the
                // recording fields unchanged.
                if (!response.Success || response.Value == null) return response.Success;

                // Copying these into the call lets UpdateRecordingDetails and the transcript job
                // lookup use them.
                ViewModel.Call.RecordingSid = ((CallLogRecordingInfo)response.Value).RecordingSid;
                ViewModel.Call.RecordingDuration = ((CallLogRecordingInfo)response.Value).RecordingDuration;

                return response.Success;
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
                var response = await _callingApiService.GetTranscriptSegmentsAsync(CallLogItemId);

                if (!response.Success) return response.Success;

                // Only a non-empty list replaces the collection. An empty result leaves it as it
                // was, and the count check in GetViewModelDataFromApi_Async then triggers the job
                // status lookup.
                if (response.Value != null && response.Value.Count > 0)
                    ViewModel.TranscriptSegmentsDisplay = new ObservableCollection<Segment>((List<Segment>)response.Value);

                return response.Success;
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
                // This is keyed by RecordingSid, not the item id, so it depends on
                // GetCallLogRecordingInfo having stored one.
                var response = await _callingApiService.GetTranscriptJobStatusAsync(ViewModel.Call.RecordingSid);

                if (!response.Success) return response.Success;

                // Dump value to VM
                ViewModel.TranscriptJobStatus = response.Value?.ToString();

                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private void ShowError(string title, string subtitle)
        {
            // Dispatched to the main thread so it can be called from any context.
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
                // The progress text quotes the file name being saved.
                await DownloadHelper.AttemptFileDownloadAsync($"Downloading \"{fileName}\".", url, fileName);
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
                if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                {
                    // A new filtered collection is bound, leaving
                    // ViewModel.TranscriptSegmentsDisplay whole, so clearing the search can
                    // restore it. Blank text restores the full list.
                    TranscriptCollectionView.ItemsSource = new ObservableCollection<Segment>(ViewModel.TranscriptSegmentsDisplay.Where(x => ContainsIgnoreCase(x.SegmentText, SearchEntry.Text)));
                    return;
                }

                TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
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
                // The clear icon shows while there is text. Emptying the entry by hand restores
                // the full list, just as the clear icon does.
                ClearSearch.IsVisible = e.NewTextValue.Length > 0;
                if (!ClearSearch.IsVisible) TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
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
            // A null source gives a null comparison, which is false, so it never matches. An empty
            // toCheck matches any non-null source because IndexOf returns 0.
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Splits the recording duration into hours, minutes and seconds and joins the non-zero
        /// parts, adding plurals and commas.
        /// </summary>
        public void CalculateDisplayDuration()
        {
            try
            {
                RecordingLengthLabel.Text = string.Empty;

                // Example with an integer duration of 3725: hours 1, mins 2, secs 5, giving "1
                // hour, 2 minutes, 5 seconds". For 3605, minutes are 0, giving "1 hour, 5
                // seconds". A zero duration leaves the label empty.
                var hours = ViewModel.Call.RecordingDuration / 3600;
                var mins = (ViewModel.Call.RecordingDuration % 3600) / 60;
                var secs = ViewModel.Call.RecordingDuration % 60;

                var hasHours = hours >= 1;
                var hasMins = mins >= 1;
                var hasSecs = secs >= 1;

                var sb = new System.Text.StringBuilder();
                sb.Append(hasHours ? $"{hours} hour{(hours > 1 ? "s" : "")}" : "");
                sb.Append(hasHours && hasMins ? ", " : "");
                sb.Append(hasMins ? $"{mins} minute{(mins > 1 ? "s" : "")}" : "");
                sb.Append((hasHours || hasMins) && hasSecs ? ", " : "");
                sb.Append(hasSecs ? $"{secs} second{(secs > 1 ? "s" : "")}" : "");

                RecordingLengthLabel.Text = sb.ToString();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (TranscriptCollectionView.SelectedItem == null) return;

                var segment = TranscriptCollectionView.SelectedItem as Segment;
                // TS is the segment's start time in seconds, used as the seek position.
                await PlayRecording(segment.TS); // Seconds
                TranscriptCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void BackgroundPlayer_MediaEnded(object sender, EventArgs e)
        {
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
            // Only a change to the Stopped state is handled here; play and pause updates come from
            // the methods that start or pause playback.
            if (e.PropertyName == "CurrentState" && BackgroundPlayer.CurrentState == MediaElementState.Stopped) SetAudioStopped();
        }

        private void SetAudioLoading()
        {
            Device.BeginInvokeOnMainThread(() => {
                PlayStatusImage.Source = "v_spinner.gif";
                RestartRecordingButton.IsVisible = false;
            });
        }

        private void SetAudioPlaying()
        {
            // The flag is set straight away rather than inside the dispatched block, so a quick
            // second tap already sees the playing state.
            _playingRecording = true;

            Device.BeginInvokeOnMainThread(() => {
                PlayStatusImage.Source = "pause_button_light_green.png";
                RestartRecordingButton.IsVisible = true;
            });
        }

        private void SetAudioPaused()
        {
            // The restart button keeps the visibility it had while playing, so it stays available
            // when paused.
            _playingRecording = false;

            Device.BeginInvokeOnMainThread(() => {
                PlayStatusImage.Source = "play_button_light_green.png";
            });
        }
    }
}
