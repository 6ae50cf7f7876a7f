/*
 * Base token result carrying UserTokenResultError; other token results derive from it.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public class UserTokenResult : BaseApiRequestResult<UserTokenResultError>
    {
    }
}
