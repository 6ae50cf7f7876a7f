/*
 * Adds NewAuthToken to the success and error fields coded with ChangePasswordError.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ChangePasswordResult : BaseApiRequestResult<ChangePasswordError>
    {
        public string NewAuthToken { get; set; }
    }
}
