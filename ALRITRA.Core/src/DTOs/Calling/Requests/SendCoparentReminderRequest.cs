/*
 * Requests the video and phone calling flags; Required on a bool cannot fail, so omitted means
 * false.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class SendCoparentReminderRequest
    {
        [Required]
        public bool RequestVideoCalling { get; set; }

        [Required]
        public bool RequestPhoneCalling { get; set; }
    }
}
