/*
 * Declares one video call. Settable fields carry its identity and state: creator flag, item and
 * thread IDs, token, status, call type, room name, GUID, local info and mid-call settings. Status
 * predicates sit beside three collaborators for camera, layout and room. Operations start and stop
 * local or remote media, enable local audio or video, join a room with or without tracks, publish
 * tracks and leave; they return result objects or bools.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface IVideoCall
    {
        bool IsCallCreator { get; set; }
        int ItemID { get; set; }
        string RegistrationToken { get; set; }
        VideoCallStatus Status { get; set; }
        int? ThreadID { get; set; }
        CallType Type { get; set; }

        TPVideoCallLocalStateInfo LocalStateInfo { get; set; }
        TPVideoCallLocalMediaInfo LocalMediaInfo { get; set; }
        TPVideoCallLocalConnectionInfo LocalConnectionInfo { get; set; }
        MidCallSettings CallSettings { get; set; }

        string RoomName { get; set; }
        Guid CallGuid { get; set; }


        bool CanEndCall();
        bool HasCompletedStatus();
        bool HasDisconnectedStatus();
        bool IsComplete();
        bool IsNew();
        bool IsOngoing();

        void SetStatus(VideoCallStatus newStatus);

        IVideoCallClient Client { get; }

        IVideoCallLayoutManager LayoutManager { get; }

        IVideoCallRoomManager RoomManager { get; }

        Task<StartMediaResult> StartLocalMediaAsync();
        Task<StopMediaResult> StopLocalMediaAsync();

        Task<bool> EnableLocalAudioAsync(bool enabled);
        Task<bool> EnableLocalVideoAsync(bool enabled);
        /// <summary>
        /// Exposes EnableLocalVideoAsync's parameters plus two progress flags and an attempt
        /// counter.
        /// </summary>
        Task<bool> EnableLocalVideoAsyncInternal(bool enabled, bool hasUpdatedEnabledState, bool hasUpdatedPublishedState, int currentAttempt);

        /// <summary>
        /// Returns StartMediaResult, the same type as StartLocalMediaAsync, while
        /// StopRemoteMediaAsync returns StopRemoteMediaResult.
        /// </summary>
        Task<StartMediaResult> StartRemoteMediaAsync();
        Task<StopRemoteMediaResult> StopRemoteMediaAsync();

        JoinRoomLocalResult JoinRoomWithoutTracks();
        JoinRoomLocalResult JoinRoom();

        bool PublishTracksToRoom();
        Task<bool> LeaveRoomAsync();

        string GetRoomSid();
    }
}
