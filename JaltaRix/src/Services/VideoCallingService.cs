/*
 * Holds at most one current video call manager and one pending incoming-call notification, and
 * creates new calls from them. Accept and Decline record the user's answer only while no
 * notification is pending. Both instance methods end any existing call, check permissions, then
 * create a native call that either uses the accepted notification's call ID or starts without one,
 * and finally clear the notification. All state lives in public properties with no locking, so
 * callers share and can overwrite it.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Services.Interfaces;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using ALRITRA.Core.Models.Calling;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Services
{
    public class VideoCallingService : IVideoCallingService
    {
        /// <summary>
        /// Resolved once in the constructor through Xamarin.Forms DependencyService; it is null if
        /// no platform implementation is registered.
        /// </summary>
        private INativeVideoCallManager _nativeVideoCallManager { get; set; }
        /// <summary>
        /// Result of the last permission check; only CanStartVideoCallAsync updates it.
        /// </summary>
        public bool CanStartCall { get; set; }
        public VideoCallManager Manager { get; set; }
        /// <summary>
        /// The first Accept or Decline fills this slot, and every later one is dropped until it is
        /// cleared.
        /// </summary>
        public IncomingVideoCallNotification Notification { get; set; }

        public VideoCallingService()
        {
            _nativeVideoCallManager = DependencyService.Get<INativeVideoCallManager>();
        }

        #region Public Methods

        public void AcceptIncomingVideoCallNotification(int videoCallId)
        {
            if (Notification != null)
            {
                // Dropping this request because we are already processing a video call for another user
                return;
            }

            Notification = new IncomingVideoCallNotification()
            {
                VideoCallID = videoCallId,
                Accepted = true
            };
        }

        /// <summary>
        /// A declined notification still occupies the slot, so a later accept is ignored until
        /// ClearIncomingVideoCallNotification runs or a call instance is created.
        /// </summary>
        public void DeclineIncomingVideoCallNotification(int videoCallId)
        {
            if (Notification != null)
            {
                // Dropping this request because we are already processing a video call for another user
                return;
            }

            Notification = new IncomingVideoCallNotification()
            {
                VideoCallID = videoCallId,
                Accepted = false
            };
        }

        /// <summary>
        /// Ends any current call first so two managers never coexist; the return value of that step
        /// is ignored. Returns null when permissions are missing or anything throws, otherwise
        /// stores the new manager in Manager and returns it.
        /// </summary>
        public async Task<VideoCallManager> GetVideoCallInstanceAsync(int? threadId = null)
        {
            try
            {
                await EndExistingCallAsync();

                if (await CanStartVideoCallAsync())
                {
                    // Only an accepted notification counts. It makes the call use its VideoCallID
                    // with the flag false, while a declined notification or none creates the call
                    // with the flag true and no ID.
                    if (CheckForIncomingVideoCall())
                    {
                        var videoCallParameters = new VideoCallParameters(CallType.Video, false, threadId, Notification.VideoCallID);
                        var nativeVideoCall = _nativeVideoCallManager.CreateNativeVideoCall(videoCallParameters);

                        Manager = new VideoCallManager(nativeVideoCall);
                    }
                    else
                    {
                        var videoCallParameters = new VideoCallParameters(CallType.Video, true, threadId, null);
                        var nativeVideoCall = _nativeVideoCallManager.CreateNativeVideoCall(videoCallParameters);

                        Manager = new VideoCallManager(nativeVideoCall);
                    }

                    // Cleared whether or not it was used, so a declined notification is discarded
                    // here as well and the slot opens again.
                    ClearIncomingVideoCallNotification();

                    return Manager;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Its steps are identical to GetVideoCallInstanceAsync, so a change to one must be made in
        /// the other too.
        /// </summary>
        public async Task<VideoCallManager> GetNewVideoCallInstanceAsync(int? threadId = null)
        {
            try
            {
                await EndExistingCallAsync();

                if (await CanStartVideoCallAsync())
                {
                    if (CheckForIncomingVideoCall())
                    {
                        var videoCallParameters = new VideoCallParameters(CallType.Video, false, threadId, Notification.VideoCallID);
                        var nativeVideoCall = _nativeVideoCallManager.CreateNativeVideoCall(videoCallParameters);

                        Manager = new VideoCallManager(nativeVideoCall);
                    }
                    else
                    {
                        var videoCallParameters = new VideoCallParameters(CallType.Video, true, threadId, null);
                        var nativeVideoCall = _nativeVideoCallManager.CreateNativeVideoCall(videoCallParameters);

                        Manager = new VideoCallManager(nativeVideoCall);
                    }

                    ClearIncomingVideoCallNotification();

                    return Manager;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Returns true when nothing needed ending or the stop succeeded. If stopping throws, it
        /// returns false and Manager keeps the old instance, because the reset to null is skipped.
        /// </summary>
        public async Task<bool> EndExistingCallAsync()
        {
            try
            {
                if (HasValidManager())
                {
                    // A manager with no VideoCall is simply discarded without any stop call.
                    if (Manager.VideoCall != null)
                    {
                        await Manager.StopCallProcessAsync(false, false, "", "");
                    }

                    Manager = null;
                }

                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public bool HasValidManager()
        {
            return Manager != null;
        }

        public void ClearIncomingVideoCallNotification()
        {
            Notification = null;
        }

        public async Task<bool> CanStartVideoCallAsync()
        {
            // ConfigureAwait(false) lets the rest of this method, including the CanStartCall
            // assignment, run off the calling thread.
            var hasPermission = await PermissionsManager.HasVideoCallingPermissions(false).ConfigureAwait(false);

            CanStartCall = hasPermission;

            return CanStartCall;
        }


        /// <summary>
        /// True only when a notification is pending and was accepted; a declined or missing one
        /// gives false.
        /// </summary>
        public bool CheckForIncomingVideoCall()
        {
            try
            {
                if (Notification != null)
                {
                    return Notification.Accepted;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Records one pending answer to an incoming call: which call it refers to and whether it was
    /// accepted.
    /// </summary>
    public class IncomingVideoCallNotification
    {
        public int VideoCallID { get; set; }
        public bool Accepted { get; set; }
    }
}
