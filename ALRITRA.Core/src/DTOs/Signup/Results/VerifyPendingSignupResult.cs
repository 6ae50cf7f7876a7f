/*
 * Reports whether a pending signup was verified.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class VerifyPendingSignupResult
    {
        public VerifyPendingSignupResult(bool verified)
        {
            Verified = verified;
        }

        /// <summary>
        /// Leaves Verified false until it is set.
        /// </summary>
        public VerifyPendingSignupResult()
        {
        }

        public bool Verified { get; set; }
    }
}
