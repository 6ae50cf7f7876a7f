/*
 * Tab list fetch errors; the lone code ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetTabsError
    {
        ServerError
    }
}
