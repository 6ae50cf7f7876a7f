/*
 * Chooses the calendar list row template for each item from the event's deleted, new, ownership
 * and canceled flags. The seven templates are settable properties, so whatever assigns them
 * decides what each case shows, and an unassigned one is returned as null. Items of any other
 * type, and any exception raised during selection, fall back to EventTemplate.
 */
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class CalendarEventTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EventTemplate { get; set; }
        public DataTemplate DeletedEventTemplate { get; set; }
        public DataTemplate CoparentEventTemplate { get; set; }
        public DataTemplate DeletedCoparentEventTemplate { get; set; }
        public DataTemplate CanceledEventTemplate { get; set; }
        public DataTemplate CoparentCanceledAppointment { get; set; }
        public DataTemplate UnseenEvent { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // The checks run in a fixed order: Deleted beats IsNew, which beats the owner and
                // canceled split. For example, an event owned by someone else that is both deleted
                // and new gets DeletedCoparentEventTemplate, and a new canceled event gets
                // UnseenEvent.
                if (item is CalendarEventViewModel calendarEvent)
                {
                    if (calendarEvent.Deleted)
                    {
                        if (calendarEvent.IsCurrentUser)
                        {
                            return DeletedEventTemplate;
                        }
                        else
                        {
                            return DeletedCoparentEventTemplate;
                        }
                    }
                    else if (calendarEvent.IsNew)
                    {
                        return UnseenEvent;
                    }
                    else
                    {
                        // Only non-deleted, already seen events reach here, and the four results
                        // are the cross of IsCurrentUser and IsCanceled.
                        if (calendarEvent.IsCurrentUser)
                        {
                            if (calendarEvent.IsCanceled)
                            {
                                return CanceledEventTemplate;
                            }
                            else
                            {
                                return EventTemplate;
                            }
                        }
                        else
                        {
                            if (calendarEvent.IsCanceled)
                            {
                                return CoparentCanceledAppointment;
                            }
                            else
                            {
                                return CoparentEventTemplate;
                            }
                        }
                    }
                }
                else
                {
                    return EventTemplate;
                }
            }
            catch (System.Exception ex)
            {
                // The exception is handed to RaygunHelper, and the row still renders with the
                // plain event template instead of failing the list.
                RaygunHelper.SendInBackground(ex);
                return EventTemplate;
            }
        }
    }
}
