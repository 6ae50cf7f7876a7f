/*
 * Holds the web toggle token a client exchanges to log in.
 */
namespace ALRITRA.Core.DTOs.Token
{
    public class WebToggleLoginRequest
    {
        public string WebToggleToken { get; set; }
    }
}
