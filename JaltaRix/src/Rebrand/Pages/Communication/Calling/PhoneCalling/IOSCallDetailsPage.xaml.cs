/*
 * Loads and shows one phone call log entry: the call itself, and for subscriptions with Tier 2 or
 * higher also its recording details, transcript segments or transcript job status. The constructor
 * stores the item id and subscription, then starts the load through GetDataFromAPI.
 * GetViewModelDataFromApi_Async fills the view model, and SetOrUpdatePage_UI turns it into labels
 * and visibility flags after first deriving the incoming and successful flags that the title logic
 * reads. Playback runs through BackgroundPlayer with a lazily fetched URL. A "SkipToTime" message
 * seeks it, and that subscription only exists between OnAppearing and OnDisappearing. The
 * transcript search filters a copy of the segment collection and leaves the original unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.XamarinCore.Controls.Custom;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.ThirdParty.Rev;
using JaltaRix.Rebrand.Pages.Communication.Messaging;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IOSCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        /// <summary>
        /// Id of the call log item, passed to the call, recording-info and transcript-segment
        /// requests. The job-status request uses the recording's RecordingSid instead.
        /// </summary>
        private int CallLogItemId { get; set; }
        private bool ShowingPopup { get; set; }

        /// <summary>
        /// Captured once in the constructor. Tier &gt;= 2 gates the recording and transcript
        /// fetches, the transcript view and the flag passed to the email popup.
        /// </summary>
        private readonly Subscription _subscriptionInfo;
        private readonly CallingApiService _callingApiService;
        /// <summary>
        /// Filled by the first successful URL request in PlayRecording and reused afterwards.
        /// DownloadButton_Tapped requests its own URL and does not touch this.
        /// </summary>
        private string Mp3Url { get; set; }
        private float? SkipToTime { get; set; }
        /// <summary>
        /// Read by PlayRecordingButton_Clicked to choose between starting playback and pausing.
        /// </summary>
        private bool _playingRecording { get; set; }
        /// <summary>
        /// Both flags are recomputed at the start of SetOrUpdatePage_UI. SetCallDirection reads
        /// isIncomingCall, so they must be set before the title is built.
        /// </summary>
        private bool isIncomingCall { get; set; }
        private bool isSuccessfulCall { get; set; }

        /// <summary>
        /// InitializeComponent must run before AttachNavigation, because PageHeader and PageFooter
        /// only exist afterwards. The item id and subscription are stored before GetDataFromAPI
        /// because the fetch methods read them.
        /// </summary>
        public IOSCallDetailsPage(int callLogItemId, bool fromConversation = false) : base(false, true)
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);
            
            _subscriptionInfo = UserData.ActiveSubscription;
            CallLogItemId = callLogItemId;
            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new PhoneCallDetailsPageViewModel();
        }

        /// <summary>
        /// This setter and the three after it each make exactly one of the four views visible.
        /// Header action icons appear only in the loaded state.
        /// </summary>
        protected override void SetLoadingState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            PageHeader.ActionIconsVisible = true;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        #region MVVM METHODS

        /// <summary>
        /// With Tier below 2, only the call is fetched and its success is returned. With Tier 2 or
        /// higher and segments present, the result is the AND of all three fetches: a fetched call
        /// plus failed recording info gives false. With no segments, the job status is fetched, its
        /// result is ignored, and the call's success is returned.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                SetPageState(PageState.Loading, true);
                // Fetch All Call Log Details
                bool fetchedCall = await GetCallLogAsync();

                // Recording info is fetched before the job status because
                // GetTranscriptJobStatusAsync sends the RecordingSid copied in by
                // GetCallLogRecordingInfo.
                if (_subscriptionInfo.Tier >= 2)
                {
                    //Fetch Recording Details
                    bool fetchedCallLogRecordingInfo = await GetCallLogRecordingInfo();

                    // Fetch Transcript Segments 
                    bool fetchedTranscriptSegments = await GetTranscriptSegmentsAsync();

                    // The count is only non-zero if GetTranscriptSegmentsAsync replaced the
                    // collection with a non-empty list or it already held items. An empty result
                    // leaves the collection unchanged.
                    if (ViewModel.TranscriptSegmentsDisplay.Count > 0)
                    {
                        return fetchedCall && fetchedTranscriptSegments && fetchedCallLogRecordingInfo;
                    }
                    else
                    {
                        await GetTranscriptJobStatusAsync();
                    }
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
        /// A reset repeats the full fetch with no extra clearing of view model state.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            return await GetViewModelDataFromApi_Async();
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // Not used for iOS
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // A call counts as successful only when both legs were accepted. The incoming
                // check compares the call's recipient with the signed-in user id.
                isSuccessfulCall = ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted;
                isIncomingCall = ViewModel.Call.ToUserID == AppSettings.UserID;

                SetCallDetailTitle();
                SetCallDateTimeLabel();
                SetMessageThreadView();

                // Both calls queue work on the main thread in this order. For a successful call
                // without a RecordingSid, UpdateRecordingDetails queues a hide after this show, so
                // the area ends up hidden.
                SetActionButtonLayoutVisible(isSuccessfulCall);
                UpdateRecordingDetails();

                var isValidSubscription = _subscriptionInfo.Tier >= 2;
                // The transcript area needs both a Tier 2+ subscription and a successful call. The
                // upgrade prompt shows for every lower tier regardless of the call's outcome.
                TranscriptView.IsVisible = isValidSubscription && isSuccessfulCall;
                UpgradeView.IsVisible = !isValidSubscription;

                if (isValidSubscription)
                {
                    if (ViewModel.Call.IsSecondLegAccepted)
                    {
                        if (ViewModel.TranscriptSegmentsDisplay.Any())
                        {
                            // Despite its name, this holds the first Segment. The template
                            // selector's Speaker is taken before the rename below, so the selector
                            // keeps the original name even when this segment's SpeakerName becomes
                            // "System".
                            var speakerName = ViewModel.TranscriptSegmentsDisplay.First();

                            TranscriptSegmentTemplateSelector.Speaker = speakerName.SpeakerName;

                            // Only the first segment is checked against these two marker texts.
                            // Later segments keep their speaker names.
                            if (speakerName.SegmentText.Contains("dranevel") ||
                                speakerName.SegmentText.Contains("recorded by"))
                                speakerName.SpeakerName = "System";

                            TranscriptSearchBar.IsVisible = true;
                            TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                        }

                        // Playback and the transcript-side duration label depend only on
                        // RecordingDuration having a value, not on RecordingSid.
                        btnPlay.IsEnabled = ViewModel.Call.RecordingDuration.HasValue;
                        CallDetailTranscriptDuration.IsVisible = ViewModel.Call.RecordingDuration.HasValue;
                    }

                    // This applies when there are no segments and a non-blank status.
                    // "in_progress" shows the processing layout; any other status, for example
                    // "completed" with no segments, shows the error layout. A null or blank status
                    // shows neither.
                    if ((!ViewModel.TranscriptSegmentsDisplay.Any()) &&
                        (!string.IsNullOrWhiteSpace(ViewModel.TranscriptJobStatus)))
                    {
                        if ("in_progress" == ViewModel.TranscriptJobStatus)
                        {
                            SetTranscriptProcessing(true);
                            TranscriptCollectionView.IsVisible = false;
                        }
                        else
                        {
                            SetTranscriptError(true);
                            TranscriptCollectionView.IsVisible = false;
                        }
                    }
                }

                // Reached even when transcript data is missing. An exception earlier in the method
                // skips this, leaving the page in whatever state it was already in.
                SetPageState(PageState.Loaded, true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #region Page Specific

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The float payload is a position in seconds that PlayRecording seeks to before
                // playing. Subscribing on each appearance is paired with the unsubscribe in
                // OnDisappearing, so a hidden page does not react.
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

            // The subscription is removed before stopping the player, so no seek message can
            // restart playback during teardown.
            MessagingCenter.Unsubscribe<Application, float>(Application.Current, "SkipToTime");

            try
            {
                BackgroundPlayer.Stop();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Displays Recording Duration if Recording Exists. Hidden if No recording.
        /// </summary>
        private void UpdateRecordingDetails()
        {
            // Without a RecordingSid, the action buttons are hidden even for a successful call.
            // With a sid but no duration, nothing changes and the duration labels keep their
            // previous text.
            try
            {
                if (string.IsNullOrEmpty(ViewModel.Call.RecordingSid))
                {
                    //if connected and has no recordings
                    SetActionButtonLayoutVisible(false);
                    return;
                }
                else if (ViewModel.Call.RecordingDuration.HasValue)
                {
                    CalculateDisplayDuration();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetActionButtonLayoutVisible(bool isVisible)
        {
            // Visibility changes are marshalled to the main thread because this is called from the
            // UI update path, which may run after awaited fetches.
            Device.BeginInvokeOnMainThread(()=>{
                ActionButtonArea.IsVisible = isVisible;
            });
        }

        private void SetTranscriptProcessing(bool isProcessing)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptSearchBar.IsVisible = !isProcessing;
                ProcessingLayout.IsVisible = isProcessing;
                // Not processing gives empty text. If a recording duration exists, only the
                // transcript is described as processing; otherwise the text says both the
                // transcript and the recording are processing.
                ProcessingLabel.Text = !isProcessing ? string.Empty : (ViewModel.Call.RecordingDuration.HasValue) ? AppResources.AccountableCallingDetailsTranscriptProcessingText : AppResources.AccountableCallingDetailsTranscriptAndRecordingProcessingText;
            });
        }

        private void SetTranscriptError(bool isError)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptSearchBar.IsVisible = !isError;
                ProcessingErrorLayout.IsVisible = isError;
                // Same choice as the processing text: a known duration means only the transcript
                // failed, while no duration selects the transcript-and-recording error text.
                ProcessingErrorLabel.Text = !isError ? string.Empty : (ViewModel.Call.RecordingDuration.HasValue) ? AppResources.AccountableCallingDetailsTranscriptProcessingErrorText : AppResources.AccountableCallingDetailsTranscriptAndRecordingErrorText;
            });
        }

        /// <summary>
        /// This overload is separate from the parameterless page-state override. Both colours come
        /// from application resources by key, and the title turns to the error colour only while
        /// displayError is true.
        /// </summary>
        private void SetErrorState(bool displayError, string errorText)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CallFailedText.IsVisible = displayError;
                CallFailedText.Text = errorText;

                Application.Current.Resources.TryGetValue("CallingDetailsTitleTextColor", out object titleColor);
                Application.Current.Resources.TryGetValue("CallingDetailsUnsuccessfulCallTextColor", out object errorColor);

                CallDetailTitle.TextColor = displayError ? (Color) errorColor : (Color) titleColor;
            });
        }

        private void SetCallDetailTitle()
        {
            
            // The direction and the co-parent name are joined by a newline. If SetCallDirection
            // returns null, interpolation renders it as empty text.
            var titleText = $"{SetCallDirection()} \n {SetCoparentName()}";
            CallDetailTitle.Text = titleText;
        }

        private string SetCoparentName()
        {
            return UserData.CoparentName;
        }

        /// <summary>
        /// Leg outcomes map to labels for both directions. Both legs accepted gives the plain
        /// direction; first leg only gives "unanswered"; first leg not accepted gives "failed". The
        /// last two cases also show the failure text and error colour as a side effect. Since the
        /// branches cover every combination, null comes back only after an exception.
        /// </summary>
        private string SetCallDirection()
        {
            try
            {
                if (isIncomingCall)
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        return AppResources.CallingDetailsDirectionIncoming;
                    }
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallUnansweredText);
                        return AppResources.CallingDetailsDirectionIncomingUnanswered;
                    }
                    else if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallIncompleteText);
                        return AppResources.CallingDetailsDirectionIncomingFailed;
                    }
                }
                else
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        return AppResources.CallingDetailsDirectionOutgoing;
                    }
                    else if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallUnansweredText);
                        return AppResources.CallingDetailsDirectionOutgoingUnanswered;
                    }
                    else if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallIncompleteText);
                        return AppResources.CallingDetailsDirectionOutgoingFailed;
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            return null;
        }

        private void SetCallDateTimeLabel()
        {
            try
            {
                if (!ViewModel.Call.StartTime.HasValue)
                {
                    return;
                }

                // StartTime is treated as UTC. A value whose Kind is Local makes
                // ConvertTimeFromUtc throw, which the catch reports, and the label stays
                // unchanged.
                var localTime = TimeZoneInfo.ConvertTimeFromUtc(ViewModel.Call.StartTime.Value, TimeZoneInfo.Local);
                var dateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";
                var date = localTime.ToString(dateFormat) ?? "";
                // The date follows the current culture's short pattern, but the time always uses a
                // 12-hour pattern. For example, 14:05 local time is shown as "2:05" followed by
                // the culture's PM designator.
                var time = localTime.ToString("h:mm tt") ?? "";

                CallDetailDateTime.Text = $"{date} at {time}";
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetMessageThreadView()
        {
            // The thread block and the call's subject appear only when the call is linked to a
            // message thread.
            if (ViewModel.Call.ThreadID.HasValue)
            {
                MessageThreadView.IsVisible = true;
                CallDetailMessageThreadSubject.Text = ViewModel.Call.Subject;
            }
            else
            {
                MessageThreadView.IsVisible = false;
            }
        }

        /// <summary>
        /// Each tap requests a fresh recording URL, and the file is named after the RecordingSid
        /// plus ".mp3". An unsuccessful response does nothing visible; only an exception shows the
        /// three-second toast.
        /// </summary>
        private async Task DownloadButton_Tapped()
        {
            try
            {
                ApiRequestResult<object> response = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                if (response.Success)
                {
                    var mp3Url = response.Value.ToString();
                    var fileName = $"{ViewModel.Call.RecordingSid}.mp3";

                    await ShowPopupPageAsync(new DownloadPopup(CallType.Phone, $"Downloading \"{fileName}\".", mp3Url, fileName));
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await ToastBar.ShowAsync("Something went wrong.", 3000, true, true);
            }
        }

        private async Task ConversationButton_Tapped()
        {
            try
            {
                // Calls with a thread open that chat directly. Otherwise a new-message page is
                // opened, seeded with the call's ItemID and no thread.
                if (ViewModel.Call.ThreadID != null)
                {
                    await _mainNavigationService.NavigateToChatPageAsync(ViewModel.Call.ThreadID.Value, null, false);
                }
                else
                {
                    // On Android, opening the compose page is skipped while any modal page is
                    // already on the stack.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        if (Navigation.ModalStack?.Count >= 1)
                        {
                            return;
                        }
                    }

                    int? itemID = ViewModel.Call.ItemID;
                    int? currentThreadId = null;
                    int? threadCount = null;
                    var page = new CreateNewMessagePage(itemID, currentThreadId, threadCount);
                    await PushPageAsync(page, false);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task EmailRecord_Tapped()
        {
            try
            {
                // The third argument tells the popup whether the subscription is Tier 2 or higher.
                await ShowPopupPageAsync(new EmailSingleCallRecordPopupPage(CallType.Phone, ViewModel.Call.ItemID, _subscriptionInfo.Tier >= 2));
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Starts playback when the flag is false and pauses otherwise. Pausing keeps the position
        /// and source, so the next play resumes.
        /// </summary>
        private async void PlayRecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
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
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The URL is fetched only once and an error alert is shown if that fails. The source is
        /// assigned only while the player has none. With skipToTime, the player seeks first and
        /// then plays on the main thread; for example, 75.5 seeks to 1:15.5.
        /// </summary>
        private async Task PlayRecording(float? skipToTime = null)
        {
            try
            {
                if (string.IsNullOrEmpty(Mp3Url))
                {
                    ApiRequestResult<object> response = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                    if (response.Success)
                    {
                        Mp3Url = response.Value.ToString();
                    }
                    else
                    {
                        ShowErrorAlert("Error", "Could not play recording audio. Please try again.");
                        return;
                    }
                }

                if (BackgroundPlayer.Source == null)
                {
                    BackgroundPlayer.Source = Mp3Url;
                }

                if (skipToTime.HasValue)
                {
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
                // Seeks back to zero without changing whether the player is playing or paused.
                BackgroundPlayer.Position = new TimeSpan(0);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// ViewModel.Call is replaced with the response value even when the request failed, so a
        /// failure can leave it as whatever value the response carries.
        /// </summary>
        public async Task<bool> GetCallLogAsync()
        {
            try
            {
                ApiRequestResult<CallLog> response = await _callingApiService.GetCallLogAsync(CallLogItemId);

                ViewModel.Call = response.Value;

                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Only a successful, non-null response copies the sid and duration into the call. A
        /// successful empty response returns true with the call unchanged.
        /// </summary>
        public async Task<bool> GetCallLogRecordingInfo()
        {
            try
            {
                ApiRequestResult<CallLogRecordingInfo> response = await _callingApiService.GetCallLogRecordingInfoAsync(CallLogItemId);

                if (!response.Success || response.Value == null)
                {
                    return response.Success;
                }


                ViewModel.Call.RecordingSid = response.Value.RecordingSid;
                ViewModel.Call.RecordingDuration = response.Value.RecordingDuration;

                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// The displayed collection is replaced only by a non-empty list, so an empty or null list
        /// keeps the existing segments and still returns success.
        /// </summary>
        public async Task<bool> GetTranscriptSegmentsAsync()
        {
            try
            {
                ApiRequestResult<System.Collections.Generic.List<Segment>> response = await _callingApiService.GetTranscriptSegmentsAsync(CallLogItemId);

                if (!response.Success)
                {
                    return response.Success;
                }

                if (response.Value != null && response.Value.Count > 0)
                {
                    ViewModel.TranscriptSegmentsDisplay = new ObservableCollection<Segment>(response.Value);
                }
                
                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// The status is looked up by RecordingSid, so it relies on GetCallLogRecordingInfo having
        /// filled it earlier in the same fetch. A null value stores a null status.
        /// </summary>
        public async Task<bool> GetTranscriptJobStatusAsync()
        {
            try
            {
                
                ApiRequestResult<object> response = await _callingApiService.GetTranscriptJobStatusAsync(ViewModel.Call.RecordingSid);

                if (!response.Success)
                {
                    return response.Success;
                }
                 ViewModel.TranscriptJobStatus = response.Value?.ToString();

                return response.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        #endregion

        #region UTILITY METHODS
        /// <summary>
        /// Wraps DownloadHelper with the same progress text as the popup download and reports any
        /// exception instead of rethrowing it.
        /// </summary>
        private static async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                await DownloadHelper.AttemptFileDownloadAsync($"Downloading \"{fileName}\".", url,
                    fileName);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Filters with a case-insensitive substring match on SegmentText into a new collection, so
        /// the full list stays intact; "pick" matches "Pickup at five". A blank term restores the
        /// full list.
        /// </summary>
        private void TranscriptsSearchBar_OnSearchComplete(string searchTerm)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(searchTerm))
                {
                    TranscriptCollectionView.ItemsSource =
                        new ObservableCollection<Segment>(from x in ViewModel.TranscriptSegmentsDisplay
                                                          where ContainsIgnoreCase(x.SegmentText, searchTerm)
                                                                select x);
                }
                else
                {
                    TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Clearing the search points the list back at the unfiltered collection.
        /// </summary>
        private void TranscriptsSearchBar_OnSearchClear()
        {
            try
            {
                TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// A null source gives a null comparison, which is false. A null toCheck would make IndexOf
        /// throw, but the search handler passes only non-blank terms.
        /// </summary>
        public bool ContainsIgnoreCase(string source, string toCheck)
        {
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The duration comes from EndTime minus StartTime, not RecordingDuration. Both labels are
        /// cleared first, so a missing time throws inside the try and leaves them empty.
        /// </summary>
        public void CalculateDisplayDuration()
        {
            try
            {
                CallDetailDuration.Text = string.Empty;
                CallDetailTranscriptDuration.Text = string.Empty;

                var duration = (ViewModel.Call.EndTime.Value - ViewModel.Call.StartTime.Value).TotalSeconds;
                var timespan = TimeSpan.FromSeconds(duration);

                // Above 3599 seconds the format is h:mm:ss, above 599 it is mm:ss, otherwise m:ss.
                // For example, 3725 s gives "1:02:05", 754 s gives "12:34" and 65 s gives "1:05";
                // fractional seconds are dropped.
                var timeDuration = duration > 3599 ? timespan.ToString(@"h\:mm\:ss")
                    : duration > 599 ? timespan.ToString(@"mm\:ss")
                    : timespan.ToString(@"m\:ss");

                CallDetailDuration.Text = timeDuration + " minutes";
                CallDetailTranscriptDuration.Text = timeDuration;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
            
        }
        
        #endregion
    }
}
