/*
 * Base support ticket request: contact email, name, comment and category are required, each with
 * its own validation message, while the user ID is optional. The web and app ticket requests
 * derive from it and inherit these checks.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Support.Requests
{
	public class CreateTicketRequest
	{
        /// <summary>
        /// Nullable, so a ticket may be submitted without a known user.
        /// </summary>
        public int? UserID { get; set; }

        /// <summary>
        /// The ErrorMessage text is what validation reports when this field is missing or blank.
        /// </summary>
        [Required(ErrorMessage = "Please provide your email address.")]
        public string FromEmail { get; set; }

        [Required(ErrorMessage = "Please provide your full name")]
        public string FromName { get; set; }

        [Required(ErrorMessage = "Please provide an explanation.")]
        public string Comment { get; set; }

		[Required(ErrorMessage = "Please select a category.")]
		public string CategoryFieldTag { get; set; }
	}
}
