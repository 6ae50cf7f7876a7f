/*
 * Reports whether the account is matched.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class GetIsAccountMatchedResult
    {
        public bool AccountIsMatched { get; set; }
    }
}
