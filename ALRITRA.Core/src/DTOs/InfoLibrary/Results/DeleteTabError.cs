/*
 * Tab deletion errors: ServerError 0, TabNotEmpty 1, TabNotFound 2.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum DeleteTabError
    {
        ServerError,
        TabNotEmpty,
        TabNotFound
    }
}
