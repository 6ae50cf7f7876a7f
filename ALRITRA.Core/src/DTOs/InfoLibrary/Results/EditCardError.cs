/*
 * Card edit errors; ServerError is 0 and TitleEmpty is 1.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum EditCardError
    {
        ServerError,
        TitleEmpty
    }
}
