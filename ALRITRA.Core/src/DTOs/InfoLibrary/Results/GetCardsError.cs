/*
 * Card list fetch errors; one code, ServerError, with value 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetCardsError
    {
        ServerError
    }
}
