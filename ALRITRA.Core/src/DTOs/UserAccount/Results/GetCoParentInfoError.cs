/*
 * Coparent info fetch errors; just ServerError, which equals 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum GetCoParentInfoError
    {
        ServerError
    }
}
