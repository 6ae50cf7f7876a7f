namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    /// <summary>
    /// None names the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum ChangePasswordError
    {
        ServerError,
        None = ServerError,
        Generic,
        IncorrectPassword,
        GenericError,
        // The same errors, under the names the newer password page reads.
        OldPasswordInvaid = IncorrectPassword,
        NewPasswordNotAllowed = Generic
    }
}
