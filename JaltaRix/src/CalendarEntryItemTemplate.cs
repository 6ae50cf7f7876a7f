using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A row of the new/edited events list: the row's item is a day (DateTime), shown as its long
    /// date ("Friday, March 3, 2023").
    /// </summary>
    public class CalendarEntryItemTemplate : ViewCell
    {
        public CalendarEntryItemTemplate()
        {
            var dayLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            dayLabel.SetBinding(Label.TextProperty, new Binding(".", stringFormat: "{0:dddd, MMMM d, yyyy}"));

            View = new StackLayout
            {
                Padding = new Thickness(15, 10),
                Children = { dayLabel }
            };
        }
    }
}
