namespace ALRITRA.Core.DTOs.Signup.Results
{
    /// <summary>
    /// Undefined, InternetConnectionError name the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum CreatePendingSignupError
    {
        ServerError,
        Undefined = ServerError,
        InternetConnectionError = ServerError,
        InvalidEmailFormat,
        AlreadyVerified,
        AlreadyExists,
        EmailAlreadyExists,
        EmailAlreadyRegistered,
        EmailChangeMaximumAttemptReached
    }
}
