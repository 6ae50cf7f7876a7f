/*
 * Declares ending either one call, given its UUID string, or all calls.
 */
namespace JaltaRix.Interfaces.VideoCalling;

public interface ICallKitManager
{
    void EndCall(string callUuid);
    void EndAllCalls();
}
