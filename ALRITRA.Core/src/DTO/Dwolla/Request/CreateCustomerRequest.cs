/*
 * Holds personal and address details for creating a customer, checked through data annotations.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTO.Dwolla.Request
{
    public class CreateCustomerRequest
    {
        /// <summary>
        /// Must be exactly 4 characters; MinLength and MaxLength let null through, so Required is
        /// what rejects a missing value.
        /// </summary>
        [Required] [MaxLength(4)] [MinLength(4)]
        public string Ssn { get; set; }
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
        /// Each new request gets a fresh GUID string, so Required fails only if a caller replaces
        /// it with null or an empty string.
        /// </summary>
        [Required]

        public string CorrelationId { get; set; } = Guid.NewGuid().ToString();

    }
}
