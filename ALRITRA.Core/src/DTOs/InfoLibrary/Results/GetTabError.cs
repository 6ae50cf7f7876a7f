/*
 * Single tab fetch errors; ServerError (0) is the only member.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetTabError
    {
        ServerError
    }
}
