/*
 * Login error codes numbered by declaration: ServerError 0, MfaSmsRequired 1,
 * BiometricsNotAccepted 12; inserting a member renumbers every later one.
 */
namespace ALRITRA.Core.DTOs.Login.Results
{
    public enum LoginResultError
    {
        ServerError,
        MfaSmsRequired,
        InvalidCredential,
        SoftLocked,
        UnexpectedError,
        MfaRequired,
        BannedUser,
        NoLoginLogProvided,
        InvalidLogin,
        MaxAttempts,
        Generic,
        IncorrectEmailAndPassword,
        BiometricsNotAccepted
    }
}
