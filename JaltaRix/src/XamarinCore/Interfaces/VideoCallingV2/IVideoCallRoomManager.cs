/*
 * Five boolean checks on remote participants, tracks, connections and local publishing, plus a
 * synchronous disconnect and an async attempt counted from 0.
 */
using System.Threading.Tasks;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;

namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface IVideoCallRoomManager
    {
        bool HasRemoteClientJoined();
        bool HasRemoteParticipantTracks();
        bool HasRemoteVideoTracks();
        bool AllConnectionsConnected();
        bool LocalTracksPublished();

        void DisconnectFromRoom();

        Task<bool> AttemptDisconnectFromRoomAsync(int disconnectAttempt = 0);
    }
}
