/*
 * Four modes numbered by order: Month = 0 to Deleted = 3.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Calendar
{
    public enum CalendarNavigationMode
    {
        Month,
        Week,
        Day,
        Deleted
    }
}
