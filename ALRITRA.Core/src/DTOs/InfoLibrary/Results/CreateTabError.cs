/*
 * Tab creation errors; MaxTabs (2) and MaxTabsReached (3) are distinct values.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum CreateTabError
    {
        ServerError,
        TabExists,
        MaxTabs,
        MaxTabsReached
    }
}
