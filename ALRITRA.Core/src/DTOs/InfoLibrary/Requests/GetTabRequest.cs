/*
 * TabID is nullable and Required, so a missing ID fails validation instead of binding as 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class GetTabRequest
    {
        [Required]
        public int? TabID { get; set; }
    }
}
