namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum ConfirmEnableMfaSmsError
    {
        ServerError,
        ExceededAttemptLimit,
        MfaSmsCodeExpired,
        // The same errors, under the names the newer code entry reads.
        IncorrectCode = ExceededAttemptLimit,
        CodeExpired = MfaSmsCodeExpired
    }
}
