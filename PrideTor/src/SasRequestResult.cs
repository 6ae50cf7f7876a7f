/*
 * Holds the SAS URL produced for a requested blob.
 */
namespace PrideTor
{
    public class SasRequestResult
    {
        public string SasUrl { get; set; }
    }
}
