/*
 * Exposes the native client, layout manager and room manager that a native video call is built
 * from.
 */
using JaltaRix.Droid.Clients;
using JaltaRix.Droid.Managers.VideoCalling;

namespace JaltaRix.Droid.Models.VideoCalling
{
    public interface INativeVideoCall
    {
        NativeVideoCallClient  NativeClient { get; }
        NativeVideoCallLayoutManager NativeLayoutManager { get; }
        NativeRoomManager NativeRoomManager { get; }
    }
}
