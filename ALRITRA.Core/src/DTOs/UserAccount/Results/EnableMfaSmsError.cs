namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    /// <summary>
    /// Default names the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum EnableMfaSmsError
    {
        ServerError,
        Default = ServerError,
        InvalidAuthToken,
        ProviderError,
        TooManyAttempts,
        InvalidPhoneNumber,
        PhoneNumberTaken,
        Throttled,
        VerificationCodeExists,
        LogAttemptFailure,
        MaxNumberAttemptsReached,
        OnCooldown,
        BadRequest,
        Error,
        SmsSenderIsNull,
        MfaEnabled,
        SendCodeFailed,
        AttemptsExceeded,
        Other,
        LimitReached
    }
}
