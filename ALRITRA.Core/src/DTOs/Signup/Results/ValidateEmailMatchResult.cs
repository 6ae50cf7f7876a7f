/*
 * Reports whether an email lookup matched and the co-parent's name.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class ValidateEmailMatchResult
    {
        public bool Matched { get; set; }

        public string CoParentName { get; set; }
    }
}
