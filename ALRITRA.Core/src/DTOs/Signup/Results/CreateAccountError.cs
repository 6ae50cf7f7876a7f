namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum CreateAccountError
    {
        ServerError,
        TOSAgreeRequired,
        TermsOfServiceNotAccepted = TOSAgreeRequired   // the same error, as the newer sign-up page names it
    }
}
