/*
 * Web ticket request that also requires a reCAPTCHA token, adding its own message to the inherited
 * checks.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Support.Requests
{
    public class CreateTicketWebExternalRequest : CreateTicketWebRequest
    {
        [Required(ErrorMessage = "A successful ReCaptcha response is required.")]
        public string RecaptchaToken { get; set; }
    }
}
