/*
 * Shows the details of one video call or video voicemail, chosen by the item id and call type
 * given to the constructor. Loading branches on the type: it fetches the record, then its
 * recording, then its transcript only when a recording exists, and finally the linked message
 * thread's subject. Premium status is then derived from the subscription tier. The UI step fills
 * the thread link, icon, direction, status title, date and a recording/transcript panel picked by
 * premium and processing flags. Private flags written during loading and inside main-thread
 * callbacks carry state between these steps, and most UI writes are queued with
 * Device.BeginInvokeOnMainThread, so they run in the order they were queued.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using JaltaRix.ViewModels.Communication.VideoCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.VideoCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCallDetailsPage : BaseSubPage<VideoCallingDetailsPageViewModel>
    {
        /// <summary>
        /// Services are resolved once from Startup.ServiceProvider in the constructor and are used
        /// by the loading and thread-subject calls.
        /// </summary>
        private readonly MessagingApiService _messagingApiService;
        private readonly UserDataManager _userDataManager;
        private readonly VideoCallingApiService _videoCallingApiService;

        /// <summary>
        /// True when the active subscription tier is 2 or higher; set in ProcessViewModelData_Async
        /// and read when the recording and transcript panel is chosen.
        /// </summary>
        private bool _hasPremium { get; set; }
        /// <summary>
        /// Set inside a main-thread callback from the record's owner id; read by the status-title
        /// callback queued after it, which picks " from " or " to ".
        /// </summary>
        private bool _isIncomingCall { get; set; }
        /// <summary>
        /// Set by the status-title callback; false for the failure statuses (dropped, failed,
        /// unanswered, declined, disconnected) and for voicemail it is true.
        /// </summary>
        private bool _isSuccessfulCall { get; set; }

        /// <summary>
        /// Holds the thread subject, or the default message text when the subject lookup fails or
        /// comes back empty; it is left unchanged when there is no thread.
        /// </summary>
        private string _messageSubject { get; set; }
        private bool _hasThread { get; set; }

        /// <summary>
        /// The item id is an id of a call for CallType.Direct and of a voicemail for
        /// CallType.Voicemail; both values must be stored on the view model before GetDataFromAPI
        /// starts, because the loaders switch on ViewModel.Type.
        /// </summary>
        public VideoCallDetailsPage(int itemId, CallType type)
           : base(true, true)
        {
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);

            _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();

            ViewModel.Type = type;
            ViewModel.ItemId = itemId;

            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new VideoCallingDetailsPageViewModel();
        }

        /// <summary>
        /// The four state setters each show exactly one of the loading, error, disconnected and
        /// feature views; header action icons appear only in the loaded state.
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

        /// <summary>
        /// The subscription check is awaited before the details load; any exception is reported and
        /// turned into false rather than propagated.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                await _userDataManager.ActiveSubscriptionEmptyCheck(false);

                var result = await LoadDetails();
                return result;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // A null subscription counts as non-premium; for example tier 1 gives false and
                // tiers 2 or 3 give true.
                _hasPremium = UserData.ActiveSubscription != null && !(UserData.ActiveSubscription.Tier < 2);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            return Task.CompletedTask;
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Only the Direct and Voicemail types fill the page; any other type leaves the
                // controls as declared in XAML.
                switch (ViewModel.Type)
                {
                    case CallType.Direct:
                        SetupVideoCall();
                        break;
                    case CallType.Voicemail:
                        SetupVideoVoicemail();
                        break;
                }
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
                // If the base appearing logic throws, the error is reported and the page switches
                // to its error state instead of failing.
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                SetPageState(PageState.Error, true);
            }
        }

        /// <summary>
        /// Returns whether the main record loaded; recording, transcript and subject failures are
        /// swallowed below and never change this result.
        /// </summary>
        private async Task<bool> LoadDetails()
        {
            try
            {
                var dataLoaded = false;
                switch (ViewModel.Type)
                {
                    case CallType.Direct:
                        dataLoaded = await LoadVideoCallDetails();
                        break;
                    case CallType.Voicemail:
                        dataLoaded = await LoadVideoVoicemailDetails();
                        break;
                    default:
                        // Unsupported types return false at once, without looking up a thread
                        // subject.
                        return false;
                }

                // Runs after the record fetch, even when that fetch returned false, so the subject
                // lookup can read ViewModel.ThreadId once the record has been loaded.
                await GetMessageSubjectAsync();

                return dataLoaded;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private async Task GetMessageSubjectAsync()
        {
            try
            {
                // A missing ThreadId or one of 0 or less means no thread; for example ThreadId 0
                // hides the message thread view.
                _hasThread = ViewModel.ThreadId.HasValue && ViewModel.ThreadId.GetValueOrDefault() > 0;

                if (_hasThread)
                {
                    var result =
                        await _messagingApiService.GetThreadSubjectAsync(ViewModel.ThreadId.Value);

                    // A failed call or an empty subject falls back to the default message text, so
                    // a linked thread always shows some label.
                    _messageSubject = result.Success && !string.IsNullOrEmpty(result.Value.ToString())
                        ? result.Value.ToString()
                        : AppResources.CallDetailsViewMessage;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Recording is fetched only when the call fetched, and the transcript only when the
        /// recording fetched and the view model reports a recording.
        /// </summary>
        private async Task<bool> LoadVideoCallDetails()
        {
            try
            {
                var fetchedVideoCall = await GetVideoCall();

                if (fetchedVideoCall)
                {
                    var fetchedVideoCallRecording = await GetVideoCallRecording();

                    if (fetchedVideoCallRecording && ViewModel.HasRecording)
                    {
                        await GetVideoCallTranscript();
                    }
                }

                return fetchedVideoCall;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Same chain as for calls, but a fetched voicemail recording also sets the shared
        /// CallingData.CallingPageHasUpdate flag before any transcript request.
        /// </summary>
        private async Task<bool> LoadVideoVoicemailDetails()
        {
            try
            {
                var fetchedVideoVoicemail = await GetVideoVoicemail();

                if (fetchedVideoVoicemail)
                {
                    var fetchedVideoVoicemailRecording = await GetVideoVoicemailRecording();

                    if (fetchedVideoVoicemailRecording)
                    {
                        CallingData.CallingPageHasUpdate = true;

                        if (ViewModel.HasRecording)
                        {
                            await GetVideoVoicemailTranscript();
                        }
                    }
                }

                return fetchedVideoVoicemail;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// With a recording, playback stays enabled and the text says only the transcript is
        /// processing; without one, play is disabled and the text says both are processing.
        /// </summary>
        private void SetBothProcessingState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptInformationLayout.IsVisible = ViewModel.HasRecording;
                ProcessingLayout.IsVisible = true;
                TranscriptSearchBar.IsVisible = false;
                btnPlay.IsEnabled = ViewModel.HasRecording;
                ProcessingLabel.Text = ViewModel.HasRecording
                  ? AppResources.AccountableVideoCallingDetailsTranscriptProcessingText
                  : AppResources.AccountableVideoCallingDetailsTranscriptAndRecordingProcessingText;
            });
        }

        /// <summary>
        /// Shows the error layout and hides search; the message names only the transcript when a
        /// recording exists, otherwise both transcript and recording.
        /// </summary>
        private void SetProcessingErrorState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ProcessingErrorLayout.IsVisible = true;
                TranscriptSearchBar.IsVisible = false;
                ProcessingErrorLabel.Text = ViewModel.HasRecording
                  ? AppResources.AccountableVideoCallingDetailsTranscriptErrorText
                  : AppResources.AccountableVideoCallingDetailsTranscriptAndRecordingErrorText;
            });
        }

        /// <summary>
        /// Both the text and the visibility come from _hasThread, so a page with no thread shows an
        /// empty, hidden thread subject.
        /// </summary>
        private void SetMessageThreadView()
        {
            CallDetailMessageThreadSubject.Text = _hasThread ? _messageSubject : string.Empty;
            MessageThreadView.IsVisible = _hasThread;
        }

        /// <summary>
        /// Without a recording, the action button area is hidden and nothing else is set.
        /// Non-premium users get the upgrade view, and playback is enabled only for a voicemail
        /// whose recording is processed. Premium users see the duration and playback once the
        /// recording is processed; the transcript then shows when processed, an empty transcript
        /// list shows the error state, and an unprocessed one shows the processing state. A
        /// recording that is not yet processed shows the processing state.
        /// </summary>
        private void SetupRecordingAndTranscript(bool isVoicemail = false)
        {
            if (!ViewModel.HasRecording)
            {
                ActionButtonArea.IsVisible = false;
                return;
            }

            if (!_hasPremium)
            {
                SetUpgradeView();
                UpdateRecordingDurationLabel();

                // HasRecording is already true at this point, so this enables playback only for a
                // voicemail with a processed recording; a non-premium video call stays disabled.
                SetRecordingPlaybackUI(isVoicemail && ViewModel.HasProcessedRecording && ViewModel.HasRecording);
                return;
            }

            TranscriptView.IsVisible = _isSuccessfulCall;

            if (ViewModel.HasProcessedRecording)
            {
                UpdateRecordingDurationLabel();
                SetRecordingPlaybackUI(ViewModel.HasRecording);

                if (ViewModel.HasTranscript)
                {
                    // An empty transcript list is treated as a failed transcript, checked before
                    // the processed flag, so zero segments show the error text even if processing
                    // finished.
                    if (ViewModel.Transcript.Count == 0)
                    {
                        SetProcessingErrorState();
                        SetTranscriptSearchEntryIsVisible(false);
                    }
                    else if (ViewModel.HasProcessedTranscript)
                    {
                        SetupTranscriptView();
                        SetTranscriptInformationIsVisible(true);
                    }
                    else
                    {
                        SetBothProcessingState();
                    }
                }
            }
            else
            {
                SetBothProcessingState();
            }
        }

        /// <summary>
        /// Hides the transcript areas and picks the voicemail or call wording by ViewModel.Type
        /// before showing the upgrade prompt.
        /// </summary>
        private void SetUpgradeView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptView.IsVisible = false;
                TranscriptInformationLayout.IsVisible = false;
                UpgradeText.Text = ViewModel.Type == CallType.Voicemail
                  ? AppResources.AccountableCallingDetailsVoicemailUpgradeText
                  : AppResources.AccountableCallingDetailsUpgradeText;
                UpgradeView.IsVisible = true;
            });
        }

        /// <summary>
        /// One flag drives the transcript information area, the play button and the transcript
        /// duration label together.
        /// </summary>
        private void SetRecordingPlaybackUI(bool isEnabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptInformationLayout.IsVisible = isEnabled;
                btnPlay.IsEnabled = isEnabled;
                CallDetailTranscriptDuration.IsVisible = isEnabled;
            });
        }

        /// <summary>
        /// The visibility is recomputed from premium and processed flags inside the callback. The
        /// template selector gets the user's name, video mode and premium flag before the items are
        /// bound, so each segment is rendered with those settings.
        /// </summary>
        private void SetupTranscriptView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptView.IsVisible = _hasPremium && ViewModel.HasProcessedTranscript;
                SetTranscriptInformationIsVisible(_hasPremium && ViewModel.HasProcessedTranscript);
                TranscriptSegmentTemplateSelector.Speaker = UserData.Name;
                TranscriptSegmentTemplateSelector.IsVideoTranscript = true;
                TranscriptSegmentTemplateSelector.HasPremium = _hasPremium;
                TranscriptCollectionView.ItemsSource = ViewModel.Transcript;
            });
        }

        private void SetTranscriptSearchEntryIsVisible(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptSearchBar.IsVisible = value;
            });
        }

        private void SetTranscriptInformationIsVisible(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptInformationLayout.IsVisible = value;
            });
        }

        /// <summary>
        /// The steps run in order so that the direction callback is queued before the status-title
        /// callback that reads _isIncomingCall; any exception reports and switches to the error
        /// state.
        /// </summary>
        public void SetupVideoCall()
        {
            try
            {
                SetMessageThreadView();
                IconHeader.ResourceId = "accountable-calling-video-gradient.svg";
                SetVideoCallDirection();
                UpdateCallStatusLabel();
                SetVideoCallDatetime();
                SetupRecordingAndTranscript();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                SetErrorState();
            }
        }

        public void SetVideoCallDirection()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The call counts as incoming when its creator's UserID is not the signed-in
                    // user's id.
                    _isIncomingCall = ViewModel.VideoCall.UserID != AppSettings.UserID;
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public void SetVideoCallDatetime()
        {
            try
            {
                // The offset time is taken as UTC, then converted to the device's local zone
                // before formatting.
                var utcDate = ViewModel.VideoCall.CreatedWhen.UtcDateTime;
                var localDate = TimeZoneInfo.ConvertTimeFromUtc(utcDate, TimeZoneInfo.Local);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Date and time use the current culture's short patterns, joined by the fixed
                    // English word " at ".
                    var shortDate = localDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    var shortTime = localDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                    CallDetailDateTime.Text = $"{shortDate} at {shortTime}";
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                SetErrorState();
            }
        }

        /// <summary>
        /// Follows the video call setup but also retitles the header and sets the voicemail icon,
        /// and passes true so the non-premium playback rule for voicemails applies.
        /// </summary>
        public void SetupVideoVoicemail()
        {
            try
            {
                SetMessageThreadView();
                PageHeader.Title = AppResources.AccountableCallingVoicemailDetailsHeader;
                IconHeader.ResourceId = "accountable-calling-voicemail-gradient.svg";
                SetVideoVoicemailDirection();
                UpdateVoicemailStatusLabel();
                SetVideoVoicemailDatetime();
                SetupRecordingAndTranscript(true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                SetErrorState();
            }
        }

        /// <summary>
        /// Same direction rule as for calls, applied to the voicemail record's UserID; unlike the
        /// call version it has no exception handling of its own.
        /// </summary>
        public void SetVideoVoicemailDirection()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _isIncomingCall = ViewModel.VideoVoicemail.UserID != AppSettings.UserID;
            });
        }

        /// <summary>
        /// Same conversion and format as the call date, read from the voicemail record; exceptions
        /// go to the caller's catch in SetupVideoVoicemail.
        /// </summary>
        public void SetVideoVoicemailDatetime()
        {
            var utcDate = ViewModel.VideoVoicemail.CreatedWhen.UtcDateTime;
            var localDate = TimeZoneInfo.ConvertTimeFromUtc(utcDate, TimeZoneInfo.Local);

            Device.BeginInvokeOnMainThread(() =>
            {
                var shortDate = localDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                var shortTime = localDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                CallDetailDateTime.Text = $"{shortDate} at {shortTime}";
            });
        }

        /// <summary>
        /// Supplies the co-parent name shown on the second line of the status title.
        /// </summary>
        private string SetCoparentName()
        {
            return UserData.CoparentName;
        }

        private void UpdateCallStatusLabel()
        {
            // Failure statuses also set the helper text under the title; Completed, Initialized,
            // NotFound and Processing all read as completed, Unknown and TimedOut as disconnected.
            // NoActionTaken and unlisted values leave the title untouched.
            switch (ViewModel.CallStatus)
            {
                case VideoCallStatus.Accepted:
                    SetCallStatusLabelTextAndColor("Accepted video call", false);
                    break;
                case VideoCallStatus.Dropped:
                    SetCallStatusLabelTextAndColor("Dropped video call", true);
                    CallFailedText.Text = AppResources.CallingVideoCallDetailsDroppedHelperText;
                    break;
                case VideoCallStatus.Error:
                    SetCallStatusLabelTextAndColor("Failed video call", true);
                    CallFailedText.Text = AppResources.CallingVideoCallDetailsFailedHelperText;
                    break;
                case VideoCallStatus.InProgress:
                    SetCallStatusLabelTextAndColor("Started video call", false);
                    break;
                case VideoCallStatus.Missed:
                    SetCallStatusLabelTextAndColor("Unanswered video call", true);
                    CallFailedText.Text = AppResources.CallingVideoCallDetailsUnansweredHelperText;
                    break;
                case VideoCallStatus.Rejected:
                    SetCallStatusLabelTextAndColor("Declined video call", true);
                    CallFailedText.Text = AppResources.CallingVideoCallDetailsDeclinedHelperText;
                    break;
                case VideoCallStatus.Completed:
                case VideoCallStatus.Initialized:
                case VideoCallStatus.NotFound:
                case VideoCallStatus.Processing:
                    SetCallStatusLabelTextAndColor("Completed video call", false);
                    break;
                case VideoCallStatus.Unknown:
                case VideoCallStatus.TimedOut:
                    SetCallStatusLabelTextAndColor("Disconnected video call", true);
                    CallFailedText.Text = AppResources.CallingVideoCallDetailsDisconnectedHelperText;
                    break;
                case VideoCallStatus.NoActionTaken:
                default:
                    break;
            }
        }

        private void UpdateVoicemailStatusLabel()
        {
            // Voicemails always use the success color and hide the failure helper text.
            SetCallStatusLabelTextAndColor("Voicemail", false);
        }

        /// <summary>
        /// Builds the title as the status text, a direction word and the co-parent name on a new
        /// line; for example an incoming dropped call gives "Dropped video call from  \n " plus the
        /// name. The color comes from app resources, and the transcript view and helper text are
        /// shown or hidden by the error flag.
        /// </summary>
        private void SetCallStatusLabelTextAndColor(string text, bool errorStatus)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _isSuccessfulCall = !errorStatus;
                text += _isIncomingCall ? " from " : " to ";
                var title = $"{text} \n {SetCoparentName()}";
                CallFailedText.IsVisible = errorStatus;

                Application.Current.Resources.TryGetValue("CallingDetailsTitleTextColor", out var titleColor);
                Application.Current.Resources.TryGetValue("CallingDetailsUnsuccessfulCallTextColor", out var errorColor);
                CallDetailTitle.TextColor = _isSuccessfulCall ? (Color) titleColor : (Color) errorColor;
                CallDetailTitle.Text = title;
                TranscriptView.IsVisible = !errorStatus;
            });
        }

        /// <summary>
        /// GetCallDuration is evaluated separately for each use; an empty result clears both
        /// labels, otherwise the call label gets a " minutes" suffix and the transcript label shows
        /// the bare value, for example "3 minutes" and "3".
        /// </summary>
        private void UpdateRecordingDurationLabel()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CallDetailDuration.Text = string.IsNullOrEmpty(GetCallDuration(ViewModel.Type))
                    ? string.Empty
                    : GetCallDuration(ViewModel.Type) + " minutes";

                CallDetailTranscriptDuration.Text = string.IsNullOrEmpty(GetCallDuration(ViewModel.Type))
                    ? string.Empty
                    : GetCallDuration(ViewModel.Type);
            });
        }

        /// <summary>
        /// An existing thread opens its chat page. With no thread, a new message page is opened
        /// with the item id in the call slot for calls or in the voicemail slot for voicemails, so
        /// the message can be linked to it.
        /// </summary>
        private async void ConversationActionTapped()
        {
            try
            {
                if (ViewModel.ThreadId != null)
                {
                    var index = new MessagingThread { ThreadID = ViewModel.ThreadId.Value };

                    await _mainNavigationService.NavigateToChatPageAsync(null, index, false);
                }
                else
                {
                    switch (ViewModel.Type)
                    {
                        case CallType.Direct:
                            var callId = new int?(ViewModel.ItemId);
                            await PushPageAsync(
                            new Messaging.CreateNewMessagePage(null, callId, null),
                            false);
                            break;
                        case CallType.Voicemail:
                            var voicemailId = new int?(ViewModel.ItemId);
                            await PushPageAsync(
                            new Messaging.CreateNewMessagePage(null, null, voicemailId),
                            false);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void RetryButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Restarts the same load that the constructor starts.
                GetDataFromAPI();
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
                // Starts playback from the beginning, because no start time is passed.
                await GoToVideoPlayer();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void NavHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private async void btnUpgradePlan_Clicked(object sender, EventArgs e)
        {
          await PushPageAsync(new Account.PlanDetails.ComparePlansPage(UserData.UserSubscriptionInfo, true, false, false, false), false);
        }

        private void btnSend_Clicked(object sender, EventArgs e)
        {
            try
            {
                SendRecordButton_Tapped();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void MessagesLayout_Tapped(object sender, EventArgs e)
        {
            ConversationActionTapped();
        }

        /// <summary>
        /// The blob URL is fetched lazily. After a successful GetRecordingUrl,
        /// ViewModel.VideoBlobUrl is read again, so that call must store the URL there; on failure
        /// nothing happens and no error is shown.
        /// </summary>
        private async Task GoToVideoPlayer(float? startTime = null)
        {
            try
            {
                if (string.IsNullOrEmpty(ViewModel.VideoBlobUrl))
                {
                    var videoResult = await GetRecordingUrl();
                    if (videoResult.Success)
                    {
                        await GoToVideoPlayerForPlatformAsync(ViewModel.VideoBlobUrl, startTime);
                    }
                }
                else
                {
                    await GoToVideoPlayerForPlatformAsync(ViewModel.VideoBlobUrl, startTime);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Pushes the platform's own playback page with the URL and optional start time; on
        /// platforms other than iOS and Android nothing is opened.
        /// </summary>
        public async Task GoToVideoPlayerForPlatformAsync(string url, float? startTime)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                await _mainNavigationService.MainPage_PushAsync(new JaltaRix.Pages.Communication.Calling.VideoCalling.iOSVideoPlaybackPage(url, startTime));
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                await _mainNavigationService.MainPage_PushAsync(new JaltaRix.Pages.Communication.Calling.VideoCalling.AndroidVideoPlaybackPage(url, startTime));
            }
        }
    }
}
