// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Input), which no registry here serves.
// The calendar's style objects and option enums, with the properties and values the app sets in
// C# (CalendarPage, CalendarDayPage) and XAML (the navigation and date-filter popups). They hold
// what they are given; nothing draws them on this machine.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public enum CalendarViewMode
    {
        Month,
        MonthNames,
        Day,
        MultiDay
    }

    public enum CalendarSelectionMode
    {
        Single,
        Range
    }

    public enum GridLinesDisplayMode
    {
        Show,
        Hide
    }

    public enum AppointmentDisplayMode
    {
        Shape,
        TextWithShape,
        TextWithBackground
    }

    public enum CalendarAppointmentShapeType
    {
        Ellipse,
        Rectangle
    }

    public enum HorizontalLocation
    {
        Left,
        Center,
        Right
    }

    public enum VerticalLocation
    {
        Top,
        Center,
        Bottom
    }

    public class CalendarCellStyle
    {
        public Color BackgroundColor { get; set; } = Color.Default;
        public Color BorderColor { get; set; } = Color.Default;
        public Thickness BorderThickness { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Thickness Padding { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
    }

    public class CalendarAppointmentsStyle
    {
        public AppointmentDisplayMode DisplayMode { get; set; }
        public int MaxCount { get; set; }
        public double Spacing { get; set; }
        public Thickness Padding { get; set; }
        public CalendarAppointmentShapeType ShapeType { get; set; }

        [TypeConverter(typeof(SizeTypeConverter))]
        public Size ShapeSize { get; set; }

        public HorizontalLocation ShapesHorizontalLocation { get; set; }
        public VerticalLocation ShapesVerticalLocation { get; set; }
        public StackOrientation ShapesOrientation { get; set; }
        public HorizontalLocation TextHorizontalLocation { get; set; }
        public VerticalLocation TextVerticalLocation { get; set; }
        public Thickness TextPadding { get; set; }
        public Color AllDayTextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }
    }

    public class DayViewStyle
    {
        public Color AppointmentTextColor { get; set; } = Color.Default;
        public Color AppointmentDetailsTextColor { get; set; } = Color.Default;
        public Color AllDayAreaBackgroundColor { get; set; } = Color.Default;
    }
}
