/*
 * A one-unit-high, full-width BoxView coloured from the application resource
 * "ListViewSeparatorColor". That resource must exist and hold a Color, because the value is cast
 * directly.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Separators
{
    public class ListViewSeparator : BoxView
    {
        public ListViewSeparator()
        {
            HeightRequest = 1;
            HorizontalOptions = LayoutOptions.Fill;

            Application.Current.Resources.TryGetValue("ListViewSeparatorColor", out var color);

            Color = (Color)color;
        }
    }
}
