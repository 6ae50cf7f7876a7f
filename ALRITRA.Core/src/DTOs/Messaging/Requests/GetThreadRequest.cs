/*
 * Request body with one Required Id naming a thread.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetThreadRequest
    {
        [Required]
        public int Id { get; set; }
    }
}
