/*
 * Returns the GUID of a newly created pending signup.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class CreatePendingSignupResult
    {
        public CreatePendingSignupResult(string signupGuid)
        {
            this.SignupGuid = signupGuid;
        }

        /// <summary>
        /// Leaves SignupGuid null until it is set.
        /// </summary>
        public CreatePendingSignupResult() { }

        public string SignupGuid { get; set; }
    }
}
