using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using System.Threading.Tasks;

namespace JaltaRix.Interfaces.VideoCalling;

public interface IVideoCallUIManager
{
    /// <summary>
    /// Separate handlers exist for room creation and room join errors.
    /// </summary>
    void OnCreateRoomError(CreateRoomError error, string errorMessage);
    void OnJoinRoomError(JoinRoomError error, string errorMessage);

    void SetWaitingRoomStarted();

    Task OnWaitingRoomTimedOut();

    Task OnWaitingRoomDeclined();

    void OnCallLengthTimerUpdate(string text);

    /// <summary>
    /// Called when we close to hitting the time limit
    /// </summary>
    void OnCallBalanceWarning();

    /// <summary>
    /// The Initial state for video call buttons, etc...
    /// </summary>
    void OnMidcallState();

    void OnUpstreamFailed();

    void OnDownstreamFailed();

    /// <summary>
    /// Leaves the call and shows the given title and message.
    /// </summary>
    Task ExitAndShowError(string errorTitle, string errorMessage);

    Task OnCompleteCall_Async();

    void SetLocalVideoEnabled(bool enabled);

    void SetRemoteVideoEnabled(bool enabled);

    void SetAudioMutedButtonState(bool muted);
}
