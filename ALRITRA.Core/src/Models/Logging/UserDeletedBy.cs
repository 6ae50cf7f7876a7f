/*
 * Who deleted a user account: User is 0, Admin 1, System 2.
 */
namespace ALRITRA.Core.Models.Logging
{
    public enum UserDeletedBy
    {
        User,
        Admin,
        System
    }
}
