/*
 * Wraps a single token string in an object.
 */
namespace ALRITRA.Core.DTOs.Login.Results
{
    public class ClientTokenWrapper
    {
        public string Token { get; set; }
    }
}
