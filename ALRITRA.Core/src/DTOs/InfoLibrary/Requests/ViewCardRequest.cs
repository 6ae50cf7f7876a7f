/*
 * CardID is nullable and Required, so a missing ID fails validation.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class ViewCardRequest
    {
        [Required]
        public int? CardID { get; set; }
    }
}
