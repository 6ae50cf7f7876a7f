/*
 * Returns a web toggle token with a typed error.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public class GetWebToggleTokenResult : BaseApiRequestResult<GetWebToggleTokenResultError>
    {
        public string WebToggleToken { get; set; }
    }
}
