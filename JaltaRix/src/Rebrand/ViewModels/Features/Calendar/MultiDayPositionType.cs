/*
 * Three positions numbered by order: Start = 0, Middle = 1 and End = 2.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Calendar
{
    public enum MultiDayPositionType
    {
        Start,
        Middle,
        End
    }
}
