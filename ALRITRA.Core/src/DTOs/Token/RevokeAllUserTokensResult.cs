/*
 * Pairs a token string with its ID.
 */
namespace ALRITRA.Core.DTOs.Token
{
    public class RevokeAllUserTokensResult
    {
        public string Token { get; set; }
        public int TokenID { get; set; }
    }
}
