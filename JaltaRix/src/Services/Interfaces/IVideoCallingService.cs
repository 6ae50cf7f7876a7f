/*
 * Declares access to a VideoCallManager exposed as Manager. Existing and new instances are fetched
 * with an optional thread ID, and EndExistingCallAsync reports success as a bool. A held
 * incoming-call notification is accepted or declined by video call ID, or cleared.
 */
using System.Threading.Tasks;
using JaltaRix.Managers.Communication;

namespace JaltaRix.Services.Interfaces
{
    public interface IVideoCallingService
    {
        bool CanStartCall { get; }

        VideoCallManager Manager { get; }

        Task<VideoCallManager> GetVideoCallInstanceAsync(int? threadId = null);

        Task<VideoCallManager> GetNewVideoCallInstanceAsync(int? threadId = null);

        Task<bool> EndExistingCallAsync();

        IncomingVideoCallNotification Notification { get; }

        void AcceptIncomingVideoCallNotification(int videoCallId);
        void DeclineIncomingVideoCallNotification(int videoCallId);
        void ClearIncomingVideoCallNotification();

        Task<bool> CanStartVideoCallAsync();

        bool CheckForIncomingVideoCall();
        bool HasValidManager();
    }
}
