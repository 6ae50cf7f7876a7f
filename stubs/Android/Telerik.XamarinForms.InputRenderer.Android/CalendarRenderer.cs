// Stand-in for Telerik UI for Xamarin's Android calendar (Telerik.XamarinForms.InputRenderer.Android.CalendarRenderer
// and the native Com.Telerik.Widget.Calendar.RadCalendarView). No registry here serves them, and there is no screen:
// the native view keeps its display options, and the renderer switches the view mode on its calendar.
using System;
using Android.Content;
using Android.Runtime;
using Com.Telerik.Widget.Calendar;
using Telerik.XamarinForms.Input;
using Xamarin.Forms.Platform.Android;

namespace Com.Telerik.Widget.Calendar
{
    [Register("com/telerik/widget/calendar/DayEventsViewStyle", DoNotGenerateAcw = true)]
    public class DayEventsViewStyle : Java.Lang.Object
    {
        public int MinEventHeight { get; set; }
        public int TopOffset { get; set; }
    }

    [Register("com/telerik/widget/calendar/EventsDisplayAdapter", DoNotGenerateAcw = true)]
    public class EventsDisplayAdapter : Java.Lang.Object
    {
        public DayEventsViewStyle DayEventsViewStyle { get; } = new DayEventsViewStyle();
    }

    [Register("com/telerik/widget/calendar/CalendarDayView", DoNotGenerateAcw = true)]
    public class CalendarDayView : Java.Lang.Object
    {
        public EventsDisplayAdapter EventDayViewAdapter { get; } = new EventsDisplayAdapter();
    }

    [Register("com/telerik/widget/calendar/RadCalendarView", DoNotGenerateAcw = true)]
    public class RadCalendarView : Android.Views.ViewGroup
    {
        public RadCalendarView(Context context) : base(context) { }

        public bool ShowTitle { get; set; } = true;
        public bool ShowWeekInDayMode { get; set; } = true;
        public CalendarDayView DayView { get; } = new CalendarDayView();
    }
}

namespace Telerik.XamarinForms.InputRenderer.Android
{
    public class CalendarRenderer : ViewRenderer<RadCalendar, RadCalendarView>
    {
        public CalendarRenderer() : base(global::Android.App.Application.Context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<RadCalendar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new RadCalendarView(Context));
        }

        /// <summary>Switches the calendar to the view mode; false when no calendar is attached yet.</summary>
        public virtual bool TrySetViewMode(CalendarViewMode view, bool isAnimated)
        {
            if (Element == null)
                return false;
            return Element.TrySetViewMode(view, isAnimated);
        }
    }
}
