/*
 * Declares a debug hook that sends a VoIP notification for a given call ID and caller.
 */
namespace JaltaRix.Interfaces.VideoCalling;

public interface IVideoCallingDebugService
{
    void SendVoipNotification(string callid, string caller);
}
