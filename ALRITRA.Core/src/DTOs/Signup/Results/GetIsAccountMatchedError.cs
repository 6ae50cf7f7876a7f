/*
 * Account matched check errors; ServerError (0) is the sole member.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum GetIsAccountMatchedError
    {
        ServerError
    }
}
