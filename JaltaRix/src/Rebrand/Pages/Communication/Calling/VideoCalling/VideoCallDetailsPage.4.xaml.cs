/*
 * Fills in a details page for the single call held in ViewModel.CallingRecord: header, title,
 * icon, transcript, upgrade prompt and processing state. InitComponents runs InitCallData,
 * InitTranscriptCallData, InitMessageThreadView, PaintProcessingUI and InitMediaPlayer in that
 * order. Later steps read the _isVideoCall and _isSuccessfulCall flags set by earlier ones, and
 * they overwrite visibility that earlier steps chose, so reordering them changes what is shown.
 * VisiblilityCheck reduces the record's mapping and transcription statuses to a code from 0 to 4,
 * which PaintProcessingUI passes to VisibilityHelper.Apply. Closing goes through PopPage, which
 * uses BeginCommand and IsWaiting so a repeated tap is skipped.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using JaltaRix.CustomControls;
using JaltaRix.CustomControls.Services;
using JaltaRix.DataModels;
using JaltaRix.Rebrand.Extensions;
using JaltaRix.Rebrand.Observables;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Shared.Constants;
using JaltaRix.Shared.Enums;
using JaltaRix.Shared.Routing;
using JaltaRix.Utils;
using JaltaRix.ViewModels.Communication.VideoCalling;
using JaltaRix.ViewModels.UpgradePlan;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using EventTrackConst = JaltaRix.Shared.Constants.TrackConsts;
using JaltaRix.Rebrand.Xaml.Components;

#endregion
namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    public partial class VideoCallDetailsPage
    {
        #region Variables

        /// <summary>
        /// True only when the record has a VideoDetail with a non-empty Url. SetTitle and
        /// InitCallData both assign it, so the call type comes from the URL, not from any call-type
        /// field.
        /// </summary>
        private bool _isVideoCall;
        private bool _isIncomingCall;
        /// <summary>
        /// Starts true. InitCallData sets it per status, then its applyCallResult closure replaces
        /// it with "status is Ended". InitMessageThreadView reads it afterwards.
        /// </summary>
        private bool _isSuccessfulCall = true;
        /// <summary>
        /// Defaults to 200 and is replaced by the stored settings' limit only when caching is
        /// enabled there.
        /// </summary>
        private int _cacheSizeInMb = 200;
        
        #endregion
        #region Public Functions
        
        /// <summary>
        /// InitComponents has no await, so although it is async void it runs to completion before
        /// base.OnAppearing is called.
        /// </summary>
        protected override async void OnAppearing()
        {
            InitComponents();
            base.OnAppearing();
        }

        /// <summary>
        /// Builds the message thread header first, then fills the page. The call order below
        /// matters because each step depends on flags or visibility left by the one before.
        /// </summary>
        private async void InitComponents()
        {
            // SetTitle is called here and, for an Ended record, sets _isVideoCall as a side effect
            // before InitCallData recomputes it the same way. The header is not clickable when the
            // record requires an upgrade.
            var callDetailBindable = new CallDetailBindable
            {
                IsClickable = !ViewModel.CallingRecord.IsUpgradeRequired,
                Title = SetTitle(),
                Description = CallDetailHelper.GetCallDuration(ViewModel.CallingRecord.DurationInSeconds),
                StartDate = CallDetailHelper.GetCallDate(ViewModel.CallingRecord.StartDateTime, NotificationConsts.ChatCallFullDateStringFormat),
                Status = CallDetailHelper.GetCallStatus(ViewModel.CallingRecord.CallStatus),
                MessageThreadId = ViewModel.CallingRecord.MessageThreadId,
            };
            
            // Renders the header into MessageThreadView and tags any user action from it as coming
            // from the call history. The four flags are positional, and their meaning is defined
            // by MessageThreadViewHelper.
            MessageThreadViewHelper.RenderMessageThreadView(
                MessageThreadView,
                callDetailBindable,
                false, 
                true,
                false,
                false,
                EventTrackConst.USER_ACTION_FROM_CMD_CALL_HISTORY);
            
            // InitCallData must run before InitMessageThreadView, which reads _isVideoCall and
            // _isSuccessfulCall. PaintProcessingUI runs after both, so its error branch has the
            // last word on transcript visibility.
            InitCallData();
            InitTranscriptCallData();
            LoadingView.IsVisible = false;
            PageBody.IsVisible = true;
            InitMessageThreadView();
            PaintProcessingUI();
            InitMediaPlayer();
        }

        private void InitCallData()
        {
            CallDetailDateTime.Text = CallDetailHelper.GetCallDate(ViewModel.CallingRecord.StartDateTime, "dddd, d MMM yyyy hh:mmtt");
            CallDetailDuration.Text = $"Duration {CallDetailHelper.GetCallDuration(ViewModel.CallingRecord.DurationInSeconds)}";
            UpgradeText.Text = $"Upgrade your subscription to access".FullStop();
            
            // A record with VideoDetail present but an empty Url counts as an audio call.
            _isVideoCall = ViewModel.CallingRecord.VideoDetail != null && ViewModel.CallingRecord.VideoDetail.Url.IsNotNullOrEmpty();
            _isIncomingCall = ViewModel.CallingRecord.CallDirectionMode == (int)CallDirectionEnum.Incoming;
            var title = string.Empty;
            // Fallback icons for a status that matches no case below. In that case the title also
            // stays empty.
            var topBarTitleAudioCallingDrawable = "topbar_audio_call_missed_inbound_192x35";
            var topBarTitleVideoCallingDrawable = _isVideoCall ? "topbar_video_call_ended_gray_192x35" : "topbar_audio_call_ended_gray_192x35";
            var recordStatus = ViewModel.CallingRecord.CallStatus;
            switch (recordStatus)
            {
                case (int)CallRecordEnum.Ended:
                    // A single-value Xamarin.Forms Color is a grey with equal red, green and blue,
                    // here mid-grey. The cancelled case leaves the background unchanged.
                    FeatureView.Background = new Color(0.5);
                    title = _isVideoCall ? RecentActivityConsts.VIDEO_CALL_ENDED : RecentActivityConsts.AUDIO_CALL_ENDED;
                    _isSuccessfulCall = true;
                    // Only a successful call picks its audio icon by direction (inbound or
                    // outbound). The video icon falls back to that audio icon when the call is not
                    // a video call.
                    topBarTitleAudioCallingDrawable = _isIncomingCall ? "topbar_audio_call_inbound_192x35" : "topbar_audio_call_outbound_192x35";
                    topBarTitleVideoCallingDrawable = _isVideoCall ? "topbar_video_call_gray_192x35" : topBarTitleAudioCallingDrawable;
                    break;
                case (int)CallRecordEnum.CancelledByOutgoing:
                case (int)CallRecordEnum.CancelledByIncoming:
                    _isSuccessfulCall = false;
                    title = $"{RecentActivityConsts.CANCELLED} {RecentActivityConsts.CALL}";
                    // Cancelled calls use the blocked icons whatever the call direction.
                    topBarTitleAudioCallingDrawable = "tp_command_bar_audio_block_off_blank";
                    topBarTitleVideoCallingDrawable = _isVideoCall ? "tp_command_bar_video_off_blank" : topBarTitleAudioCallingDrawable;
                    break;
                case (int)CallRecordEnum.MissedByIncomingCanceledByOutgoing:
                case (int)CallRecordEnum.QualityDowngradeRequired:
                case (int)CallRecordEnum.NetworkDowngradeRequired:
                case (int)CallRecordEnum.CommunicationCaseNotPublished:
                case (int)CallRecordEnum.CalleeAwayFromOutgoingIM:
                case (int)CallRecordEnum.CalleeAwayFromOutgoingRC:
                case (int)CallRecordEnum.Error:
                case (int)CallRecordEnum.Unknown:
                    FeatureView.Background = new Color(0.5);
                    _isSuccessfulCall = false;
                    title = RecentActivityConsts.FAILED_CALL;
                    // For failures, an incoming call shows the missed-inbound icon and an outgoing
                    // one shows the blocked icon.
                    topBarTitleAudioCallingDrawable = _isIncomingCall ? "topbar_audio_call_missed_inbound_192x35" : "tp_command_bar_audio_block_off_blank";
                    topBarTitleVideoCallingDrawable = _isVideoCall ? "tp_command_bar_video_off_blank" : topBarTitleAudioCallingDrawable;
                    break;
                case (int)CallRecordEnum.Declined:
                    FeatureView.Background = new Color(0.5);
                    _isSuccessfulCall = false;
                    title = $"{RecentActivityConsts.DECLINED} {RecentActivityConsts.CALL}";
                    topBarTitleAudioCallingDrawable = _isIncomingCall ? "topbar_audio_call_missed_inbound_192x35" : "tp_command_bar_audio_block_off_blank";
                    topBarTitleVideoCallingDrawable = _isVideoCall ? "tp_command_bar_video_off_blank" : topBarTitleAudioCallingDrawable;
                    break;
                case (int)CallRecordEnum.NotAnswered:
                    FeatureView.Background = new Color(0.5);
                    _isSuccessfulCall = false;
                    title = $"{RecentActivityConsts.NO_ANSWER} {RecentActivityConsts.CALL}";
                    topBarTitleAudioCallingDrawable = _isIncomingCall ? "topbar_audio_call_missed_inbound_192x35" : "tp_command_bar_audio_block_off_blank";
                    topBarTitleVideoCallingDrawable = _isVideoCall ? "tp_command_bar_video_off_blank" : topBarTitleAudioCallingDrawable;
                    break;
            }

            // Only one of the two candidate icons is used, chosen by _isVideoCall.
            IconHeader.SetSvg(_isVideoCall ? topBarTitleVideoCallingDrawable : topBarTitleAudioCallingDrawable);
            CallDetailTitle.Text = title;
            // True for every status other than Ended, including statuses no case above handles.
            var errorStatus = ViewModel.CallingRecord.CallStatus != (int)CallRecordEnum.Ended;
            var text = title;

            // Invoked straight away. It overwrites the _isSuccessfulCall value set in the switch,
            // so an unhandled status ends up unsuccessful. For an incoming Declined call the title
            // becomes the declined text, then " from ", a newline and the co-parent's first name;
            // outgoing calls use " to " instead.
            Action applyCallResult = () =>
            {
                _isSuccessfulCall = !errorStatus;
                text += _isIncomingCall ? " from " : " to ";
                var userSelectedText = $"{text} \n {SetCoparentName()}";
                CallFailedText.IsVisible = errorStatus;
                // Both resource keys must be defined, because each out value is cast straight to
                // Color.
                Application.Current.Resources.TryGetValue("CallingDetailsTitleTextColor", out var successColor);
                Application.Current.Resources.TryGetValue("CallingDetailsUnsuccessfulCallTextColor", out var failedColor);
                CallDetailTitle.TextColor = _isSuccessfulCall ? (Color)successColor : (Color)failedColor;
                CallDetailTitle.Text = userSelectedText;
                // The transcript starts visible only for Ended calls. InitMessageThreadView and
                // PaintProcessingUI may change this later.
                TranscriptView.IsVisible = !errorStatus;
            };
            applyCallResult();
        }

        private void InitTranscriptCallData()
        {
            // Replaces the page's BindingContext with an anonymous object. Bindings resolve
            // against the names callingRecord and durationInWords, so renaming either changes what
            // they bind to.
            BindingContext = new {
                callingRecord = ViewModel.CallingRecord,
                durationInWords = DateTimeUtils.ConvertDurationInSecondsToWordDuration(ViewModel.CallingRecord.DurationInSeconds),
            };
        }

        private void InitMessageThreadView()
        {
            // Without a video-calling or premium plan, the transcript widgets are hidden and the
            // upgrade prompt is shown instead.
            if (!UpgradePlanHelper.IsVideoCallingOrPremiumPlan())
            {
                TranscriptView.IsVisible = false;
                CallDetailTranscriptDuration.IsVisible = false;
                TranscriptSearchBar.IsVisible = false;
                UpgradeView.IsVisible = true;
                CallFailedText.IsVisible = false;
            }
            
            // A record flagged as needing an upgrade gets the same treatment even on a qualifying
            // plan.
            if (ViewModel.CallingRecord.IsUpgradeRequired)
            {
                TranscriptView.IsVisible = false;
                CallDetailTranscriptDuration.IsVisible = false;
                TranscriptSearchBar.IsVisible = false;
                UpgradeView.IsVisible = true;
                CallFailedText.IsVisible = false;
            }
            
            // Action buttons appear only for successful video calls. Nothing here hides them
            // otherwise, so they keep their XAML default.
            if (_isSuccessfulCall && _isVideoCall)
            {
                ActionButtonArea.IsVisible = true;
            }

            // For a successful audio call on a qualifying plan, this reverses the hiding above and
            // shows the transcript widgets.
            if (_isSuccessfulCall && UpgradePlanHelper.IsVideoCallingOrPremiumPlan() 
                && !ViewModel.CallingRecord.IsUpgradeRequired && !_isVideoCall)
            {
                TranscriptView.IsVisible = true;
                CallDetailTranscriptDuration.IsVisible = true;
                TranscriptSearchBar.IsVisible = true;
                UpgradeView.IsVisible = false;
                CallFailedText.IsVisible = false;
            }

            // For a successful video call on a qualifying plan, only the upgrade prompt is hidden.
            // Transcript visibility stays as InitCallData left it.
            if (_isSuccessfulCall && UpgradePlanHelper.IsVideoCallingOrPremiumPlan() 
                && !ViewModel.CallingRecord.IsUpgradeRequired && _isVideoCall)
            {
                UpgradeView.IsVisible = false;
            }
        }

        #endregion

        #region Private Functions
        
        private void PaintProcessingUI()
        {
            // A code from 0 to 4 describing mapping and transcription progress.
            var visibility = VisiblilityCheck();
            // The cache lookup is keyed by the video URL and is skipped when there is no
            // VideoDetail, in which case the transcript counts as not cached.
            var isTranscriptCached = ViewModel.CallingRecord.VideoDetail != null &&
                                     DataStoreHelper.IsChatTransheetCachedDynamicSizeCache(
                ViewModel.CallingRecord.VideoDetail.Url);

            // Apply receives the code and five actions, listed here in order. The choice among
            // them is made inside VisibilityHelper.
            VisibilityHelper.Apply(visibility, 
                () =>
                {
                    // Shows the transcript details when a cached transcript exists; otherwise
                    // shows only the processing label.
                    if (isTranscriptCached)
                    {
                        TranscriptInformationLayout.IsVisible = true;
                        ProcessingErrorLayout.IsVisible = false;
                        ProcessingLabel.IsVisible = false;
                    }
                    else
                    {
                        TranscriptInformationLayout.IsVisible = false;
                        ProcessingErrorLayout.IsVisible = false;
                        ProcessingLabel.IsVisible = true;
                    }
                },
                () =>
                {
                    ProcessingLayout.IsVisible = true;
                },
                () =>
                {
                    TranscriptInformationLayout.IsVisible = true;
                    ProcessingLayout.IsVisible = false;
                },
                () =>
                {
                    // A cached transcript is still shown here. Without one, the error layout
                    // appears at half opacity.
                    if (isTranscriptCached)
                    {
                        TranscriptInformationLayout.IsVisible = true;
                        ProcessingErrorLayout.IsVisible = false;
                        ProcessingLabel.IsVisible = false;
                    }
                    else
                    {
                        TranscriptInformationLayout.IsVisible = false;
                        ProcessingErrorLayout.IsVisible = true;
                        ProcessingErrorLayout.Opacity = 0.5;
                        ProcessingLabel.IsVisible = false;
                    }

                    ProcessingLayout.IsVisible = true;
                },
                () =>
                {
                    // Shows ErrorView and hides the transcript, search, duration and upgrade
                    // views, overriding what InitMessageThreadView set.
                    ErrorView.IsVisible = true;
                    TranscriptView.IsVisible = false;
                    CallDetailTranscriptDuration.IsVisible = false;
                    TranscriptSearchBar.IsVisible = false;
                    UpgradeView.IsVisible = false;
                });
        }
        
        private int VisiblilityCheck()
        {
            // Result codes returned by VisiblilityCheck and passed on to VisibilityHelper.Apply.
            var MAPPING_STATUS = 0;
            var CONFERENCE_CALL_STATUS_ONGOING = 1;
            var CONFERENCE_CALL_STATUS_COMPLETED = 2;
            var TRANSCRIPT_PROCESSING_COMPLETE = 3;
            var TRANSCRIPT_PROCESSING_FAILED = 4;
            var isMappingSuccess = ViewModel.CallingRecord.MappingStatus == (int)CallMappingEnum.Success;
            var isMappingFailed = ViewModel.CallingRecord.MappingStatus == (int)CallMappingEnum.Failed;
            var isConferenceCallStatusOngoing =
                ViewModel.CallingRecord.MappingStatus == (int)CallMappingEnum.ConferenceCallOngoing;
            var isConferenceCallStatusCompleted = 
                ViewModel.CallingRecord.MappingStatus == (int)CallMappingEnum.ConferenceCallCompleted;
            var transcriptionStatus = ViewModel.CallingRecord.TranscriptionStatus;
            // A transcription counts as succeeded or failed only when IsTranscriptFinished is set.
            // A Completed status with the flag unset counts as neither.
            var isTranscriptionSuccess = ViewModel.CallingRecord.IsTranscriptFinished &&
                                         ViewModel.CallingRecord.TranscriptionStatus ==
                                         (int)CallTranscriptionEnum.Completed;
            var isTranscriptionFailed = ViewModel.CallingRecord.IsTranscriptFinished && 
                                        (transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_TranscriptOverridden ||
                                         transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_UnableToTranscribe ||
                                         transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_UnsupportedPlatform ||
                                         transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_RetryFailed ||
                                         transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_BatchAnalysisRequestFailed ||
                                         transcriptionStatus ==
                                         (int)CallTranscriptionEnum.Failed_BatchAnalysisTranscribeFailed);

            // Checked first. While mapping has not failed and the transcription has no final
            // result, the answer is 0 even for an ongoing conference call. For example, Success
            // mapping with IsTranscriptFinished false returns 0.
            if (!isMappingFailed && !isTranscriptionSuccess && !isTranscriptionFailed)
            {
                return MAPPING_STATUS;
            }
            
            // Reached only when mapping failed or the transcription finished.
            if (isConferenceCallStatusOngoing)
            {
                return CONFERENCE_CALL_STATUS_ONGOING;
            }
            
            // The remaining codes all require MappingStatus to satisfy both the Success and the
            // ConferenceCallCompleted comparisons.
            if (isMappingSuccess && isConferenceCallStatusCompleted && !isTranscriptionSuccess && !isTranscriptionFailed)
            {
                return CONFERENCE_CALL_STATUS_COMPLETED;
            }

            if (isMappingSuccess && isConferenceCallStatusCompleted && isTranscriptionSuccess)
            {
                return TRANSCRIPT_PROCESSING_COMPLETE;
            }

            if (isMappingSuccess && isConferenceCallStatusCompleted && isTranscriptionFailed)
            {
                return TRANSCRIPT_PROCESSING_FAILED;
            }

            // Fallback, for example a failed mapping with a finished transcription that meets no
            // condition above.
            return MAPPING_STATUS;
        }
        
        /// <summary>
        /// Returns the text before the first space when that space is not the first character. "A B
        /// C" gives "A", while " A" and "A" come back unchanged. CoParentFullName must not be null,
        /// since IndexOf is called on it directly.
        /// </summary>
        private string SetCoparentName()
        {
            var coparentName = ViewModel.CallingRecord.CoParentFullName;
            if (coparentName.IndexOf(" ", StringComparison.Ordinal) > 0)
            {
                coparentName = ViewModel.CallingRecord.CoParentFullName.Split(" ")[0];
            }

            return coparentName;
        }
        
        /// <summary>
        /// Produces the same titles as InitCallData for handled statuses, but unhandled statuses
        /// get the plain call text here rather than an empty title.
        /// </summary>
        private string SetTitle()
        {
            var recordStatus = ViewModel.CallingRecord.CallStatus;
            switch (recordStatus)
            {
                case (int)CallRecordEnum.Ended:
                    _isVideoCall = ViewModel.CallingRecord.VideoDetail != null && ViewModel.CallingRecord.VideoDetail.Url.IsNotNullOrEmpty();
                    return _isVideoCall ? RecentActivityConsts.VIDEO_CALL_ENDED : RecentActivityConsts.AUDIO_CALL_ENDED;
                case (int)CallRecordEnum.CancelledByOutgoing:
                case (int)CallRecordEnum.CancelledByIncoming:
                    return $"{RecentActivityConsts.CANCELLED} {RecentActivityConsts.CALL}";
                case (int)CallRecordEnum.MissedByIncomingCanceledByOutgoing:
                case (int)CallRecordEnum.QualityDowngradeRequired:
                case (int)CallRecordEnum.NetworkDowngradeRequired:
                case (int)CallRecordEnum.CommunicationCaseNotPublished:
                case (int)CallRecordEnum.CalleeAwayFromOutgoingIM:
                case (int)CallRecordEnum.CalleeAwayFromOutgoingRC:
                case (int)CallRecordEnum.Error:
                case (int)CallRecordEnum.Unknown:
                    return RecentActivityConsts.FAILED_CALL;
                case (int)CallRecordEnum.Declined:
                    return $"{RecentActivityConsts.DECLINED} {RecentActivityConsts.CALL}";
                case (int)CallRecordEnum.NotAnswered:
                    return $"{RecentActivityConsts.NO_ANSWER} {RecentActivityConsts.CALL}";
                default:
                    return RecentActivityConsts.CALL;
            }
        }
        
        /// <summary>
        /// Reads the app-wide Settings object stored under "SettingsApp". The cast requires the
        /// stored value to be a Settings instance.
        /// </summary>
        private void InitMediaPlayer()
        {
            if (Application.Current.Properties.ContainsKey("SettingsApp"))
            {
                var settings = (Settings)Application.Current.Properties["SettingsApp"];
                if (settings.CachingIsEnabled)
                {
                    _cacheSizeInMb = settings.CachingMaxSizeInMb;
                }
            }
        }
        
        /// <summary>
        /// The page is popped first, then the navigation service dismisses the current flow with
        /// the X-button tracking tag.
        /// </summary>
        protected override async Task OnXButtonClickedAsync()
        {
            await PopPage();
            await NavigationService.DismissCurrent(EventTrackConstants.X_BUTTON);
        }

        private async Task PopPage()
        {
            // While a command is in progress, the pop is skipped, so a second tap does nothing.
            if (IsWaiting)
            {
                return;
            }

            // Starts the command before the animated pop. OnAppearingAsync ends it after the base
            // appearing logic has run.
            BeginCommand();

            await this.PopFromTopWithDelayAsync();
        }
        
        /// <summary>
        /// EndCommand runs each time the page appears, after the base work finishes.
        /// </summary>
        protected override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            EndCommand();
        }
        
        #endregion
    }
}
