/*
 * Holds the co-parent contact details and the delivery type for sending a match code.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Signup.Requests
{
    public class SendMatchCodeRequest
    {
        /// <summary>
        /// Not required; a null or empty email passes the pattern check, and only a non-empty value
        /// must match.
        /// </summary>
        [RegularExpression(@".+@.+\..+")]
        public string CoParentEmail { get; set; }

        public string CoParentPhone { get; set; }

        public SendMatchCodeRequestType Type { get; set; }
    }
}
