/*
 * Reports whether a match was found and the co-parent's name.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class UpdateMatchInformationResult
    {
        public bool Matched { get; set; }

        public string CoParentName { get; set; }
    }
}
