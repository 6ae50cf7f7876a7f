/*
 * Adjusts the native Telerik calendar on Android each time its view mode is switched, hiding the
 * title in Month and Day modes and tuning the Day view layout.
 */
using Telerik.XamarinForms.InputRenderer.Android;
using Telerik.XamarinForms.Input;

[assembly: Xamarin.Forms.ExportRenderer(typeof(JaltaRix.TelerikCalendar), typeof(JaltaRix.Droid.TelerikCalendarRenderer))]
namespace JaltaRix.Droid
{
    public class TelerikCalendarRenderer : CalendarRenderer
    {
        public override bool TrySetViewMode(CalendarViewMode view, bool isAnimated)
        {
            // The base call runs first so that the mode switch is applied before the tweaks, and
            // its result is returned unchanged.
            var res = base.TrySetViewMode(view, isAnimated);

            if (view == CalendarViewMode.Month)
            {
                Control.ShowTitle = false; 

            } else if (view == CalendarViewMode.Day) {
                Control.ShowTitle = false; 
                Control.ShowWeekInDayMode = false;

                // Sets a minimum event height of 150 and a top offset of 50 on the day events view
                // style; modes other than Month and Day keep the base settings.
                Control.DayView.EventDayViewAdapter.DayEventsViewStyle.MinEventHeight = 150;
                Control.DayView.EventDayViewAdapter.DayEventsViewStyle.TopOffset = 50; 
            }

            return res;
        }
    }
}
