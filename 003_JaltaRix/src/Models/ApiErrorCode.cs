namespace JaltaRix.Models
{
    /// <summary>
    /// ApiRequestResult.ErrorCode values the app tells apart: the two refusals of a new calling
    /// session whose server message is meant for the user.
    /// </summary>
    public enum ApiErrorCode
    {
        NoMinutesAvailable = 402,
        UserCannotStartCall = 403
    }
}
