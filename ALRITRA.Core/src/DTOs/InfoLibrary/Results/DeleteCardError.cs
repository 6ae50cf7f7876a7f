/*
 * Card deletion error codes; just ServerError, which is 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum DeleteCardError
    {
        ServerError
    }
}
