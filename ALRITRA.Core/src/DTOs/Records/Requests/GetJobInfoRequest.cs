/*
 * Holds the required job ID a client sends when it asks for a job's details.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core;

namespace ALRITRA.Core.DTOs.Records.Requests
{
    public class GetJobInfoRequest
    {
        [Required]
        public int JobID { get; set; }
    }
}
