/*
 * Returns a single SAS URL string.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class SasRequestResult
    {
        public string SasUrl { get; set; }
    }
}
