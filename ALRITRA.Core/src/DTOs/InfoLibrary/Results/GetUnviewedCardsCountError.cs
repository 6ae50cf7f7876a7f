/*
 * Unviewed card count errors; just ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetUnviewedCardsCountError
    {
        ServerError
    }
}
