/*
 * Name, email and user name that a user-information type exposes, each readable and settable.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public interface IUserInfo
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string Email { get; set; }
        string UserName { get; set; }
    }
}
