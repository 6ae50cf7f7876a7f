/*
 * Wraps a single client token string in an object.
 */
namespace PrideTor
{
    public class ClientTokenWrapper
    {
        public string Token { get; set; }
    }
}
