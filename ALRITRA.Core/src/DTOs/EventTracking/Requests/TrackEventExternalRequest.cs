/*
 * Tracking request that must carry a recaptcha token; a null or empty token fails validation with
 * the given message.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Requests
{
    using System.ComponentModel.DataAnnotations;

    using ALRITRA.Core.Models.EventTracking;

    public class TrackEventExternalRequest
    {
        [Required(ErrorMessage = "A successful ReCaptcha response is required.")]
        public string RecaptchaToken { get; set; }

        [Required]
        public BaseEventDTO EventDto { get; set; }

        public string Email { get; set; }
    }
}
