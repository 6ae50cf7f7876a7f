/*
 * CreateEvent = 0, then EditEvent, EditOccurence and EditSeries as 1 to 3.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Calendar
{
    public enum CreateOrEditEventType
    {
        CreateEvent,
        EditEvent,
        EditOccurence,
        EditSeries
    }
}
