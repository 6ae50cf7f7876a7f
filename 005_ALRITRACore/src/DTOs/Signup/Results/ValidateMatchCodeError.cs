namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum ValidateMatchCodeError
    {
        ServerError,
        MatchStatusLocked,
        CodeNotFound,
        MatchNotFound,
        AttemptReachedDay,
        MatchCodeMissing,
        InvalidMatchCode,
        MatchCodeIdNotFound,
        DailyAttemptsExceeded,
        InvalidFormat,
        NoCodeProvided,
        UnknownCode,
        TooManyAttempts
    }
}
