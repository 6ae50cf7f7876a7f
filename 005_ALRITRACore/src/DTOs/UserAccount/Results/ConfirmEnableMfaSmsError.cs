namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum ConfirmEnableMfaSmsError
    {
        ServerError,
        ExceededAttemptLimit,
        MfaSmsCodeExpired,
        IncorrectCode,
        CodeExpired
    }
}
