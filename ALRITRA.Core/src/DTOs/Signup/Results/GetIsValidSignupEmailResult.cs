/*
 * Reports whether an email can be used for signup, with a reason when it cannot.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class GetIsValidSignupEmailResult
    {
        public GetIsValidSignupEmailResult(bool isValid, string invalidReason)
        {
            IsValid = isValid;
            InvalidReason = invalidReason;
        }

        /// <summary>
        /// Leaves IsValid false and InvalidReason null until they are set.
        /// </summary>
        public GetIsValidSignupEmailResult() {}
        
        public bool IsValid { get; set; }
        public string InvalidReason { get; set; }
    }
}
