using System;
using System.Threading.Tasks;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.VideoCalling;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    public partial class VideoCallingDetailsPage : ViewModelContentPage<VideoCallingDetailsPageViewModel>
    {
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
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

                // Shares ViewModel.Recording with GetVideoVoicemailRecording, and whichever call
                // succeeds last sets the value.
                var result = await _videoCallingApiService.GetVideoCallRecordingAsync(request);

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
        
        // GET VIDEO VOICEMAIL RECORDING
        public async Task<bool> GetVideoVoicemailRecording()
        {
            try
            {
                var request = new GetItemIDRequest
                {
                    ItemID = ViewModel.ItemId
                };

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

            return result;
        }
    }
}
