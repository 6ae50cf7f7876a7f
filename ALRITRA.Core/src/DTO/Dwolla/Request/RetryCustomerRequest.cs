/*
 * Carries customer identity and address fields, all required except Address2 and Phone.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTO.Dwolla.Request
{
    public class RetryCustomerRequest
    {
        /// <summary>
        /// Nullable so Required can reject an omitted date; a plain DateTime always holds a value.
        /// </summary>
        [Required]
        public DateTime? DateOfBirth { get; set; }
        [Required]
        public string PostalCode { get; set; }
        [Required]
        public string City { get; set; }
        [Required]
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Phone { get; set; }
        [Required]
        public string Type { get; set; }
        [Required]
        public string Email { get; set; }
        [Required]
        public string LastName { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string State { get; set; }

        /// <summary>
        /// Must be exactly 11 characters, unlike the 4 required on customer creation.
        /// </summary>
        [Required][MaxLength(11)][MinLength(11)]
        public string Ssn { get; set; }
    }
}
