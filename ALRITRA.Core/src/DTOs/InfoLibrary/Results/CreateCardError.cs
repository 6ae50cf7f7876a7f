/*
 * Card creation errors in order: ServerError 0, TitleExists 1, LimitReached 2.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum CreateCardError
    {
        ServerError,
        TitleExists,
        LimitReached
    }
}
