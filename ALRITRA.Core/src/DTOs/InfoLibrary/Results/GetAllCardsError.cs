/*
 * All-cards fetch errors; ServerError, value 0, is the only member.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetAllCardsError
    {
        ServerError
    }
}
