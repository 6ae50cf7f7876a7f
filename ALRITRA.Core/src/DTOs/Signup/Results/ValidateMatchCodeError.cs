namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum ValidateMatchCodeError
    {
        ServerError,
        MatchStatusLocked,
        CodeNotFound,
        MatchNotFound,
        AttemptReachedDay,
        // The same four errors, under the names the other match-code entries read.
        MatchCodeMissing = MatchStatusLocked,
        InvalidMatchCode = CodeNotFound,
        MatchCodeIdNotFound = MatchNotFound,
        DailyAttemptsExceeded = AttemptReachedDay,
        InvalidFormat = MatchStatusLocked,
        NoCodeProvided = CodeNotFound,
        UnknownCode = MatchNotFound,
        TooManyAttempts = AttemptReachedDay
    }
}
