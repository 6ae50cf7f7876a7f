/*
 * Tab edit errors; TabExists (1) and DuplicateName (2) are distinct values.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum EditTabError
    {
        ServerError,
        TabExists,
        DuplicateName
    }
}
