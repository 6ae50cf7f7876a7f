/*
 * Builds an Android video call for the shared code, registered with the DependencyService. Each
 * call gets a new client, a new layout manager and a new room manager with its own participant
 * manager, so no two calls share any of these objects.
 */
using JaltaRix.Droid.Clients;
using JaltaRix.Droid.Models.VideoCalling;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Managers.VideoCalling.NativeVideoCallManager))]
namespace JaltaRix.Droid.Managers.VideoCalling
{
    public class NativeVideoCallManager : INativeVideoCallManager
    {
        public IVideoCall CreateNativeVideoCall(VideoCallParameters callParams)
        {
            NativeVideoCallClient videoCallClient = new NativeVideoCallClient();
            NativeVideoCallLayoutManager layoutManager = new NativeVideoCallLayoutManager();
            // The room manager's constructor wires this new participant manager's track delegates
            // back to itself.
            NativeRoomManager roomManager = new NativeRoomManager(new Managers.VideoCalling.NativeParticipantManager());
            NativeVideoCall videoCall = new NativeVideoCall(callParams, videoCallClient, layoutManager, roomManager);

            return videoCall;
        }
    }
}
