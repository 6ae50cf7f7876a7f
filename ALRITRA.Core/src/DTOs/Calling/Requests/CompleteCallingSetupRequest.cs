/*
 * Required on the two bools never fails; an omitted flag simply binds as false.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class CompleteCallingSetupRequest
    {
        [Required]
        public bool EnablePhoneCalling { get; set; }

        [Required]
        public bool EnableVideoCalling { get; set; }
    }
}
