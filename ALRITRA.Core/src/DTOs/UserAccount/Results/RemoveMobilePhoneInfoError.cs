/*
 * Mobile phone info removal errors; ServerError, value 0, stands alone.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum RemoveMobilePhoneInfoError
    {
        ServerError
    }
}
