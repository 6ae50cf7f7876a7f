/*
 * Handles the interactions and data loading of a video call details page. It covers transcript
 * selection and search, the options action sheet, the status popup, and emailing or downloading
 * the recording. Six loaders build a GetItemIDRequest from ViewModel.ItemId, call the video
 * calling API service, and on success store the value on the view model; they return the success
 * flag, and an exception is reported through RaygunHelper and becomes false. GetRecordingUrl is
 * keyed by ViewModel.Channel instead and lets exceptions reach its caller. The download handler
 * relies on it to fill ViewModel.VideoBlobUrl the first time only.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using ALRITRA.Core.ThirdParty.Rev;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.VideoCalling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    public partial class VideoCallDetailsPage : BaseSubPage<VideoCallingDetailsPageViewModel>
    {
        private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The reset of SelectedItem to null at the end of this handler raises
                // SelectionChanged again with nothing selected, and this guard ends that second
                // pass.
                if (TranscriptCollectionView.SelectedItem == null) return;

                var segment = TranscriptCollectionView.SelectedItem as Segment;

                // Only premium users jump to the video player at the segment's TS; for others the
                // tap just clears the selection.
                if (_hasPremium) await GoToVideoPlayer(segment.TS);

                //deselect item
                TranscriptCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                // The handler is async void, so the exception is reported and swallowed here, and
                // nothing propagates to the UI.
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        /// <summary>
        /// Computes the duration from the start and end times of ViewModel.VideoCall or
        /// ViewModel.VideoVoicemail, depending on the type. Other types give an empty string, and
        /// so does any exception, for example from reading .Value on a missing time.
        /// </summary>
        private string GetCallDuration(CallType type)
        {
            try
            {
                var seconds = 0d;

                switch (type)
                {
                    case CallType.Video:
                        seconds = (ViewModel.VideoCall.EndTime.Value - ViewModel.VideoCall.StartTime.Value).TotalSeconds;
                        break;
                    case CallType.Voicemail:
                        seconds = (ViewModel.VideoVoicemail.EndTime.Value - ViewModel.VideoVoicemail.StartTime.Value).TotalSeconds;
                        break;
                    default:
                        return string.Empty;
                }

                var time = TimeSpan.FromSeconds(seconds);

                // The format depends on length: 3725 s gives "1:02:05", 754 s gives "12:34", and
                // 65 s gives "1:05". Fractional seconds are not shown.
                return seconds > 3599 ? time.ToString(@"h\:mm\:ss") : seconds > 599 ? time.ToString(@"mm\:ss") : time.ToString(@"m\:ss");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// A whitespace-only or empty term shows the full transcript. Otherwise ItemsSource becomes
        /// a List snapshot of the matching segments, so later changes to ViewModel.Transcript are
        /// not reflected until the next search or clear.
        /// </summary>
        private void TranscriptsSearchBar_OnSearchComplete(string searchTerm)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(searchTerm))
                {
                    TranscriptCollectionView.ItemsSource = ViewModel.Transcript
                        .Where(x => ContainsIgnoreCase(x.SegmentText, searchTerm)).ToList();
                }
                else
                {
                    TranscriptCollectionView.ItemsSource = ViewModel.Transcript;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        private void NavHeader_OptionsSelected(object sender, EventArgs e)
        {
            try
            {
                // The first action's label depends on whether a positive ThreadId exists: "view
                // messages" text when it does, "create message" text when it is null or zero.
                string conversationMessage = ViewModel.ThreadId is not null && ViewModel.ThreadId > 0 ? AppResources.CallDetailsViewMessages : AppResources.CallDetailsCreateMessage;

                var sheet = new ActionSheetConfig()
                                    .SetCancel(AppResources.CallDetailsClose)
                                    .Add(conversationMessage, () => ConversationActionTapped())
                                    .Add(AppResources.CallDetailsEmailRecording, () => SendRecordButton_Tapped());

                // The download action is appended last, and only when a recording exists and the
                // user is premium; Cancel, conversation and email are always present.
                if (ViewModel.HasRecording && _hasPremium) sheet.Add(AppResources.CallDetailsDownloadRecording, () => DownloadVideoButton_Tapped());

                UserDialogs.Instance.ActionSheet(sheet);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        /// <summary>
        /// Clearing the search restores the full ViewModel.Transcript, the same as completing an
        /// empty search.
        /// </summary>
        private void TranscriptsSearchBar_OnSearchClear()
        {
            try
            {
                TranscriptCollectionView.ItemsSource = ViewModel.Transcript;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        /// <summary>
        /// Ordinal, case-insensitive substring test: ("Hello World", "WORLD") finds index 6 and
        /// returns true. A null source makes the left side null, and null &gt;= 0 is false, so
        /// segments without text never match.
        /// </summary>
        public bool ContainsIgnoreCase(string source, string toCheck)
        {
            return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private async void Status_Tapped(object sender, EventArgs e)
        {
            try
            {
                VideoCallStatus? status = ViewModel.CallStatus;

                // No popup is shown while the view model has no call status.
                if (status is not null) await ShowPopupPageAsync(new CallStatusPopup(status.Value));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        private async void DownloadVideoButton_Tapped()
        {
            try
            {
                // The first tap fetches the URL; on success GetRecordingUrl stores it in
                // ViewModel.VideoBlobUrl, so later taps go straight to the popup. A failed result
                // shows nothing.
                if (String.IsNullOrEmpty(ViewModel.VideoBlobUrl))
                {
                    var result = await GetRecordingUrl();

                    // The saved file name is the channel with ".mp4" appended.
                    if (result.Success) await ShowPopupPageAsync(new DownloadPopup(ViewModel.Type, "Downloading recording.", ViewModel.VideoBlobUrl, ViewModel.Channel + ".mp4"));
                }
                else
                {
                    await ShowPopupPageAsync(new DownloadPopup(ViewModel.Type, "Downloading recording.", ViewModel.VideoBlobUrl, ViewModel.Channel + ".mp4"));
                }
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by GetRecordingUrl, which has no handler of
                // its own, and tells the user through a toast.
                RaygunHelper.SendInBackground(ex);
                await ToastBar.ShowAsync("Something went wrong.");
            }
        }

        private async void SendRecordButton_Tapped()
        {
            try
            {
                // The popup receives the item's type, its id and the premium flag.
                var page = new EmailSingleCallRecordPopupPage(ViewModel.Type, ViewModel.ItemId, _hasPremium);

                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return;
            }
        }

        public async Task<bool> GetVideoCall()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoCallAsync(request);

                // On failure ViewModel.VideoCall keeps its previous value; only the returned flag
                // reports the failure.
                if (result.Success) ViewModel.VideoCall = result.Value;

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetVideoVoicemail()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoVoicemailAsync(request);

                if (result.Success) ViewModel.VideoVoicemail = result.Value;

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetVideoCallRecording()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoCallRecordingAsync(request);

                // The call recording and the voicemail recording both write ViewModel.Recording,
                // so if both run, the one finishing last wins.
                if (result.Success) ViewModel.Recording = result.Value;

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetVideoVoicemailRecording()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoVoicemailRecordingAsync(request);

                if (result.Success) ViewModel.Recording = result.Value;

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetVideoCallTranscript()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoCallTranscriptAsync(request);

                // The transcript is wrapped in a new ObservableCollection, which replaces the view
                // model's reference instead of updating the old collection.
                if (result.Success) ViewModel.Transcript = new ObservableCollection<Segment>(result.Value);

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> GetVideoVoicemailTranscript()
        {
            try
            {
                var request = new GetItemIDRequest()
                {
                    ItemID = ViewModel.ItemId
                };

                var result = await _videoCallingApiService.GetVideoVoicemailTranscriptAsync(request);

                // The voicemail transcript replaces ViewModel.Transcript the same way the call
                // transcript does, so it is the one the search handlers filter.
                if (result.Success) ViewModel.Transcript = new ObservableCollection<Segment>(result.Value);

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Unlike the ItemId loaders, this one asks by ViewModel.Channel, has no try/catch, and
        /// returns the whole result so the caller can check Success itself.
        /// </summary>
        public async Task<GetRecordingUrlResult> GetRecordingUrl()
        {
            var channel = ViewModel.Channel;

            var request = new ALRITRA.Core.DTOs.VideoCalling.Requests.GetRecordingUrlRequest()
            {
                Channel = channel
            };

            var result = await _videoCallingApiService.GetRecordingUrlAsync(request);

            // Caching the URL here is what lets DownloadVideoButton_Tapped skip this request on
            // later taps.
            if (result.Success) ViewModel.VideoBlobUrl = result.Value;

            return result;
        }

        private void DisconnectedView_RefreshEvent(object sender, System.EventArgs e)
        {
            // Reloads the page data when the disconnected view requests a refresh.
            GetDataFromAPI();
        }
    }
}
