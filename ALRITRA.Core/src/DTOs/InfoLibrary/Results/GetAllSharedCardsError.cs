/*
 * Shared cards fetch errors; the sole member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetAllSharedCardsError
    {
        ServerError
    }
}
