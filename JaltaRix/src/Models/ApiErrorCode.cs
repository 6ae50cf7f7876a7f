namespace JaltaRix.Models
{
    /// <summary>
    /// ApiRequestResult.ErrorCode values the app tells apart: the two refusals of a new calling
    /// session whose server message is meant for the user (the older ConfirmPhoneCallPopup
    /// shows the message for the same two codes, 0 and 80208).
    /// </summary>
    public enum ApiErrorCode
    {
        UserCannotStartCall = 0,
        NoMinutesAvailable = 80208
    }
}
