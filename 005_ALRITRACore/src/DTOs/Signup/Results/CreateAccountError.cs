namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum CreateAccountError
    {
        ServerError,
        TOSAgreeRequired,
        TermsOfServiceNotAccepted
    }
}
