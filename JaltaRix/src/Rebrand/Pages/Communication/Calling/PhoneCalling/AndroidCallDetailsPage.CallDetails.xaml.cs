using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Pages.Communication.Messaging;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class AndroidCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        #region Private Properties

        /// <summary>
        /// Id for the of current call log to be displayed
        /// </summary>
        private int CallLogItemId { get; set; }

        /// <summary>
        /// Sets whether page is currently displaying a popup
        /// </summary>
        private bool ShowingPopup { get; set; }

        /// <summary>
        /// Public blob Uri to the call log recording file
        /// </summary>
        private string Mp3Url { get; set; }

        /// <summary>
        /// The time the audio recording should skip to (used by the search functionality) 
        /// </summary>
        private float? SkipToTime { get; set; }

        /// <summary>
        /// Flags whether the recording is currently playing
        /// </summary>
        private bool _playingRecording { get; set; }

        /// <summary>
        /// The type of call being displayed on the page 
        /// </summary>
        private bool isIncomingCall { get; set; }

        /// <summary>
        /// Flags whether the call was successful
        /// Used to determine what buttons should be visible on the page
        /// </summary>
        private bool isSuccessfulCall { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Cached subscription plan of user (can be stale data)
        // It is used for features that do not need constant updating
        /// </summary>
        private readonly Subscription _subscriptionInfo;
        
        private readonly CallingApiService _callingApiService;

        #endregion

        public AndroidCallDetailsPage(int callLogItemId, bool fromConversation = false) : base(false, true)
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();

            InitializeComponent();

            AttachNavigation(PageHeader, PageFooter);
            
            _subscriptionInfo = Data.UserData.ActiveSubscription;

            CallLogItemId = callLogItemId;

            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new PhoneCallDetailsPageViewModel();
        }
        
        #region Page State Management

        /// <summary>
        /// Set page components while the view is loading
        /// </summary>
        protected override void SetLoadingState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }
        
        /// <summary>
        /// Set page components when the data has been loaded
        /// </summary>
        protected override void SetLoadedState()
        {
            PageHeader.ActionIconsVisible = true;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        /// <summary>
        /// Set page components when the device is offline 
        /// </summary>
        protected override void SetDisconnectedState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }
        
        /// <summary>
        /// Set page components when data failed to load 
        /// </summary>
        protected override void SetErrorState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        #endregion


        #region ViewModel Data Fetching

        /// <summary>
        /// Priority API call for page to perform on view load 
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                //avoid extra responsibility and always set page state here 
                SetPageState(PageState.Loading, true);
                
                var fetchedCall = await GetCallLogAsync();

                // Tier 2 or above counts as paid; this uses the cached subscription read in the
                // constructor, so an upgrade made elsewhere is not seen until the page is rebuilt.
                // Recording info is fetched before the transcript because the job status request
                // below needs the RecordingSid it fills in.
                if (_subscriptionInfo.Tier >= 2)
                {
                    var fetchedCallLogRecordingInfo = await GetCallLogRecordingInfo();
                    var fetchedTranscript = await GetTranscriptSegmentsAsync();

                    // Once segments exist, the job status is never fetched, so SetOrUpdatePage_UI
                    // shows the transcript rather than a processing or error message. All three
                    // fetch results must succeed here, whereas the fallthrough returns only the
                    // call result.
                    if (ViewModel.TranscriptSegmentsDisplay.Count > 0)
                    {
                        return fetchedCall && fetchedTranscript && fetchedCallLogRecordingInfo;
                    }

                    // The job status result is ignored; the page still counts as loaded if the
                    // call log fetched, and the UI uses the stored status string to choose the
                    // processing or error message.
                    await GetTranscriptJobStatusAsync();
                }

                // The call log fetch decides the return value alone; recording or transcript
                // failures do not make the load fail on this path.
                return fetchedCall;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        /// <summary>
        ///  API call for page to perform on view load after user has paid extra for a larger storage space 
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            return await GetViewModelDataFromApi_Async();
        }
        
        /// <summary>
        /// Logic for page to perform on data load
        /// </summary>
        /// <param name="isUpdate">flags whether the page has been loaded or updated</param>
        /// <param name="isReset">flags whether the page has been reset since it's first load</param>
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false) { }

        /// <summary>
        /// Update the UI of the page if data has been loaded or updated
        /// </summary>
        /// <param name="isUpdate">Flags whether the call to update the page UI was an update or original</param>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // A call counts as successful only when both legs were accepted; this decides
                // whether the action buttons and transcript are shown.
                isSuccessfulCall = ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted;
                // The call is treated as incoming when the signed in user is the recipient; every
                // other call is treated as outgoing.
                isIncomingCall = ViewModel.Call.ToUserID == Data.AppSettings.UserID;

                SetCallDetailTitle();
                SetCallDateTimeLabel();
                SetMessageThreadView();
                SetActionButtonLayoutVisible(isSuccessfulCall);

                // This runs after SetActionButtonLayoutVisible and can hide the action buttons
                // again when there is no recording, so the order matters.
                UpdateRecordingDetails();

                var hasPaid = _subscriptionInfo.Tier >= 2;
                TranscriptView.IsVisible = hasPaid && isSuccessfulCall;
                UpgradeView.IsVisible = !hasPaid;
                if (hasPaid)
                {
                    if (ViewModel.Call.IsSecondLegAccepted)
                    {
                        if (ViewModel.TranscriptSegmentsDisplay.Any())
                        {
                            // Get first segment's speaker name and set the template accordingly
                            var segment = ViewModel.TranscriptSegmentsDisplay.First();
                            // The template selector is keyed to the first segment's speaker name,
                            // read before the rename below, so a first segment renamed to System
                            // still sets the selector with its earlier name.
                            TranscriptSegmentTemplateSelector.Speaker = segment.SpeakerName;

                            // The match is case sensitive, and only the first segment is checked.
                            if (segment.SegmentText.Contains("dranevel") ||
                                segment.SegmentText.Contains("recorded by"))
                            {
                                segment.SpeakerName = "System";
                            }

                            TranscriptSearchBar.IsVisible = true;
                            TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                        }

                        CallDetailTranscriptDuration.IsVisible = ViewModel.Call.RecordingDuration.HasValue;
                        // Play stays disabled until a recording duration is known, which is used
                        // as the sign that the recording is ready.
                        btnPlay.IsEnabled = ViewModel.Call.RecordingDuration.HasValue;
                    }

                    // Any status other than in_progress, including unknown values, is shown as a
                    // transcript error.
                    if (!ViewModel.TranscriptSegmentsDisplay.Any() && !string.IsNullOrWhiteSpace(ViewModel.TranscriptJobStatus))
                    {
                        if (ViewModel.TranscriptJobStatus == "in_progress")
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

                SetPageState(PageState.Loaded, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion


        #region Life Cycle Methods

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                
                // The subscription is added on every appearance and removed in OnDisappearing; the
                // two must stay paired or the handler would run more than once per message.
                MessagingCenter.Subscribe<Application, float>(
                    Application.Current,
                    "SkipToTime",
                    async (sender, param) =>
                {
                    await PlayRecording(param);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            // The player is stopped on leaving so audio does not keep playing after the page is
            // hidden.
            MessagingCenter.Unsubscribe<Application, float>(Application.Current, "SkipToTime");

            try
            {
                BackgroundPlayer.Stop();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion


        #region Private Methods
        
        /// <summary>
        /// Updates recording-related text for recording being done in progress, being processed, or has been successful
        /// </summary>
        private void UpdateRecordingDetails()
        {
            try
            {
                // With no recording sid there is nothing to download or email, so the action
                // buttons are hidden even for a successful call.
                if (string.IsNullOrEmpty(ViewModel.Call.RecordingSid))
                {
                    SetActionButtonLayoutVisible(false);
                    return;
                }
                
                var isReady = ViewModel.Call.RecordingDuration.HasValue;
                if (isReady)
                {
                    CalculateDisplayDuration();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetActionButtonLayoutVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ActionButtonArea.IsVisible = isVisible;
            });
        }

        private void SetTranscriptProcessing(bool isProcessing)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptSearchBar.IsVisible = !isProcessing;
                ProcessingLayout.IsVisible = isProcessing;
                // The message tells the user whether only the transcript, or the recording as
                // well, is still pending, based on whether a recording duration exists yet.
                ProcessingLabel.Text = !isProcessing ? String.Empty : ViewModel.Call.RecordingDuration.HasValue
                    ? AppResources.AccountableCallingDetailsTranscriptProcessingText
                    : AppResources.AccountableCallingDetailsTranscriptAndRecordingProcessingText;
            });
        }

        private void SetTranscriptError(bool isError)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TranscriptSearchBar.IsVisible = !isError;
                ProcessingErrorLayout.IsVisible = isError;
                ProcessingErrorLabel.Text = !isError ? String.Empty : ViewModel.Call.RecordingDuration.HasValue
                    ? AppResources.AccountableCallingDetailsTranscriptProcessingErrorText
                    : AppResources.AccountableCallingDetailsTranscriptAndRecordingErrorText;
            });
        }

        private void SetErrorState(bool displayError, string errorText)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CallFailedText.IsVisible = displayError;
                CallFailedText.Text = errorText;
                
                // Both colors are read from the application resources; if a key is missing, the
                // cast of the null value throws inside the main thread callback.
                Application.Current.Resources.TryGetValue("CallingDetailsTitleTextColor", out var headerColor);
                Application.Current.Resources.TryGetValue("CallingDetailsUnsuccessfulCallTextColor", out var errorColor);
                CallDetailTitle.TextColor = displayError ? (Color)errorColor : (Color)headerColor;
            });
        }
        
        /// <summary>
        /// Sets the call details title from the call direction and the co-parent's name
        /// </summary>
        private void SetCallDetailTitle()
        {
            var header = $"{SetCallDirection()} \n {SetCoparentName()}";
            CallDetailTitle.Text = header;
        }
        
        private string SetCoparentName()
        {
            return Data.UserData.CoparentName;
        }

        /// <summary>
        /// Updates the call details title label based on incoming/outgoing and
        /// answered/missed
        /// </summary>
        /// <returns></returns>
        private string SetCallDirection()
        {
            try
            {
                // Each branch with an error state also sets the title color and failure text as a
                // side effect; the method returns null when an exception is caught.
                if (isIncomingCall)
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        // Incoming - Answered
                        return AppResources.CallingDetailsDirectionIncoming;
                    }

                    if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        // Incoming - Unanswered
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallUnansweredText);

                        return AppResources.CallingDetailsDirectionIncomingUnanswered;
                    }

                    if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallIncompleteText);

                        return AppResources.CallingDetailsDirectionIncomingFailed;
                    }
                }
                else
                {
                    if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
                    {
                        //Outgoing - Answered
                        return AppResources.CallingDetailsDirectionOutgoing;
                    }

                    if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
                    {
                        // Outgoing - Unanswered
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallUnansweredText);

                        return AppResources.CallingDetailsDirectionOutgoingUnanswered;
                    }

                    if (!ViewModel.Call.IsFirstLegAccepted)
                    {
                        SetErrorState(true, AppResources.AccountableCallingDetailsCallIncompleteText);

                        return AppResources.CallingDetailsDirectionOutgoingFailed;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return null;
        }

        private void SetCallDateTimeLabel()
        {
            try
            {
                if (!ViewModel.Call.StartTime.HasValue) return;

                // Convert Utc to Local Timezone
                var localStartTime = TimeZoneInfo.ConvertTimeFromUtc(ViewModel.Call.StartTime.Value, TimeZoneInfo.Local);

                // Set date
                var shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";
                var shortDateString = localStartTime.ToString(shortDatePattern) ?? "";
                // Set time
                var timeString = localStartTime.ToString(@"h:mm tt") ?? "";

                CallDetailDateTime.Text = $"{shortDateString} at {timeString}";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetMessageThreadView()
        {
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
        /// Click handler for downloading recording
        /// Will call api to retrieve a SAS url to pass to download popup
        /// </summary>
        private async Task DownloadButton_Tapped()
        {
            try
            {
                // A fresh SAS url is requested on every tap rather than reusing Mp3Url; when the
                // request fails, nothing is shown to the user.
                var response = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                if (response.Success)
                {
                    var sasUrl = response.Value.ToString();
                    var fileName = ViewModel.Call.RecordingSid + ".mp3";

                    await ShowPopupPageAsync(new DownloadPopup(
                        CallType.Phone,
                        $"Downloading \"{fileName}\".",
                        sasUrl,
                        fileName
                    ));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await ToastBar.ShowAsync("Something went wrong", 3000);
            }
        }

        /// <summary>
        /// Handles switching between view conversation, and new message popup page
        /// </summary>
        private async Task ConversationButton_Tapped()
        {
            try
            {
                if (ViewModel.Call.ThreadID != null)
                {
                    await _mainNavigationService.NavigateToChatPageAsync(ViewModel.Call.ThreadID.Value);
                }
                else
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // On Android, a new message page is not pushed while any modal page is
                        // open, which guards against opening it twice.
                        if (Navigation.ModalStack?.Count >= 1)
                        {
                            return;
                        }
                    }

                    var personID = ViewModel.Call.ItemID;
                    int? pushID = null;
                    int? messageID = null;

                    await PushPageAsync(
                        new CreateNewMessagePage(
                            personID,
                            pushID,
                            messageID
                        )
                    );
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens a modal popup page to get email and settings to submit to api
        /// </summary>
        private async Task EmailRecord_Tapped()
        {
            try
            {
                await ShowPopupPageAsync(
                    new EmailSingleCallRecordPopupPage(
                        CallType.Phone,
                        ViewModel.Call.ItemID,
                        _subscriptionInfo.Tier >= 2
                    )
                );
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

        private async Task PlayRecording(float? skipToTime = null)
        {
            try
            {
                // The SAS url is fetched once and cached for the life of the page; later plays
                // reuse it.
                if (string.IsNullOrEmpty(Mp3Url))
                {
                    var response = await _callingApiService.GetRecordingSasUrlAsync(ViewModel.Call.ItemID);

                    if (response.Success)
                    {
                        Mp3Url = response.Value.ToString();
                    }
                    else
                    {
                        //error getting Asset Url
                        ShowErrorAlert("Error", "Could not play recording audio. Please try again.");
                        return;
                    }
                }

                // The source is set only the first time, so resuming playback does not reload the
                // file and lose the position.
                if (BackgroundPlayer.Source == null)
                {
                    BackgroundPlayer.Source = Mp3Url;
                }

                if (skipToTime.HasValue)
                {
                    // A seek sets the position before playing; only the Play call is sent to the
                    // main thread, while the playing state is set at once.
                    BackgroundPlayer.Position = TimeSpan.FromSeconds(skipToTime.Value);
                    Device.BeginInvokeOnMainThread(() => { BackgroundPlayer.Play(); });
                    SetAudioPlaying();
                }
                else
                {
                    BackgroundPlayer.Play();
                    SetAudioPlaying();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RestartRecordingButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                BackgroundPlayer.Position = TimeSpan.Zero;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Get data necessary for call details
        /// </summary>
        /// <returns>Whether the call was successful</returns>
        public async Task<bool> GetCallLogAsync()
        {
            try
            {
                var response = await _callingApiService.GetCallLogAsync(CallLogItemId);

                // Call is assigned even when the request failed, so it may be null; later steps
                // that dereference it end up in their catch blocks.
                ViewModel.Call = response.Value;

                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        /// <summary>
        /// Get data necessary for call details
        /// </summary>
        /// <returns>Whether the call was successful</returns>
        public async Task<bool> GetCallLogRecordingInfo()
        {
            try
            {
                var response = await _callingApiService.GetCallLogRecordingInfoAsync(CallLogItemId);

                // Sid and duration are copied only when a value came back; a success with no value
                // still returns true.
                if (response.Success && response.Value != null)
                {
                    ViewModel.Call.RecordingSid = response.Value.RecordingSid;
                    ViewModel.Call.RecordingDuration = response.Value.RecordingDuration;
                }

                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }
        
        /// <summary>
        /// Get data necessary for transcript segments on the page
        /// </summary>
        /// <returns>Whether the call was successful</returns>
        public async Task<bool> GetTranscriptSegmentsAsync()
        {
            try
            {
                var response = await _callingApiService.GetTranscriptSegmentsAsync(CallLogItemId);

                if (response.Success)
                {
                    // An empty or missing segment list leaves the existing collection in place, so
                    // the count check in the loader sees no segments.
                    if (response.Value != null && response.Value.Count > 0)
                    {
                        ViewModel.TranscriptSegmentsDisplay = new ObservableCollection<Segment>(response.Value);
                    }
                }
                
                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        /// <summary>
        /// Get the status of the transcript job for the recording
        /// </summary>
        /// <returns>Whether the call was successful</returns>
        public async Task<bool> GetTranscriptJobStatusAsync()
        {
            try
            {
                // This depends on RecordingSid having been filled in by GetCallLogRecordingInfo
                // first.
                var response = await _callingApiService.GetTranscriptJobStatusAsync(ViewModel.Call.RecordingSid);

                if (response.Success)
                {
                    ViewModel.TranscriptJobStatus = response.Value?.ToString();
                }

                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        /// <summary>
        /// Click handler for transcript search bar  
        /// </summary>
        /// <param name="searchTerm">Query sent by search text </param>
        private void TranscriptsSearchBar_OnSearchComplete(string searchTerm)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(searchTerm))
                {
                    // The filter always runs over the full segment list, so each new search starts
                    // from every segment and not from the last result.
                    TranscriptCollectionView.ItemsSource = new ObservableCollection<Segment>(
                        ViewModel.TranscriptSegmentsDisplay.Where(x => ContainsIgnoreCase(x.SegmentText, searchTerm))
                    );
                }
                else
                {
                    TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Click handler for search bar clear button 
        /// </summary>
        private void TranscriptsSearchBar_OnSearchClear()
        {
            try
            {
                TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Helper method to replicate c#'s .Contains() method but by ignoring capital letters 
        /// </summary>
        /// <param name="source">Source string to see if this contains another string </param>
        /// <param name="toCheck">Target string to see if the Source contains it</param>
        /// <returns></returns>
        public bool ContainsIgnoreCase(string source, string toCheck)
        {
            // A null source gives false, because the null comparison is false; a null toCheck
            // makes IndexOf throw.
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        
        /// <summary>
        ///  Determines what formating to apply to the recording duration time based on
        ///  the length of the call in seconds
        /// </summary>
        public void CalculateDisplayDuration()
        {
            try
            {
                CallDetailDuration.Text = String.Empty;
                CallDetailTranscriptDuration.Text = String.Empty;
                
                // Duration comes from StartTime and EndTime, not from RecordingDuration; both must
                // have values or Value throws and the catch leaves both duration labels empty,
                // since they were cleared just above.
                double seconds = (ViewModel.Call.EndTime.Value - ViewModel.Call.StartTime.Value).TotalSeconds;
                
                // one hour in seconds is 3600 i.e hh:mm:ss
                // 10 mins = 600 seconds i.e mm:ss
                // under 10 mins i.e m:ss

                var ts = TimeSpan.FromSeconds(seconds);

                // Thresholds use 3599 and 599 so that exactly one hour (3600 s) gets h:mm:ss and
                // exactly ten minutes (600 s) gets mm:ss. Example: 3725 s gives 1:02:05, 754 s
                // gives 12:34, 65 s gives 1:05. A call of 24 hours or more wraps the hours because
                // the h specifier shows only the hours component of the TimeSpan.
                var rawDuration = seconds > 3599
                ? ts.ToString(@"h\:mm\:ss")
                : seconds > 599
                    ? ts.ToString(@"mm\:ss")
                    : ts.ToString(@"m\:ss");

                // The same text goes to both labels; only the details label carries the word
                // minutes, even when the value includes hours.
                CallDetailDuration.Text = $"{rawDuration} minutes";
                CallDetailTranscriptDuration.Text = $"{rawDuration}";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Click handler for transcript collectionview
        /// </summary>
        private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end fires this handler again; this check stops that
                // second event from replaying.
                if (TranscriptCollectionView.SelectedItem == null) return;
                
                var selectedItem = TranscriptCollectionView.SelectedItem as Segment;
                // Picking a segment seeks to its TS value in seconds and starts playback.
                await PlayRecording(selectedItem.TS);

                TranscriptCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void BackgroundPlayer_MediaEnded(object sender, EventArgs e)
        {
            System.Console.WriteLine("BackgroundPlayer_MediaEnded");
        }

        #endregion
    }
}
