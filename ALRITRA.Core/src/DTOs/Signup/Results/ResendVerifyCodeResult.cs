/*
 * Reports whether a verification email was sent again, and why not if it was not.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class ResendVerifyCodeResult
    {
        /// <summary>
        /// Defaults to not sent with a null reason.
        /// </summary>
        public ResendVerifyCodeResult() { }
        /// <summary>
        /// Sets both values at once, so a failure can be reported with its reason in one step.
        /// </summary>
        public ResendVerifyCodeResult(bool verificationEmailSent, string verificationEmailNotSentReason)
        {
            this.VerificationEmailSent = verificationEmailSent;
            this.VerificationEmailNotSentReason = verificationEmailNotSentReason;
        }

        public bool VerificationEmailSent { get; set; }
        public string VerificationEmailNotSentReason { get; set; }
    }
}
