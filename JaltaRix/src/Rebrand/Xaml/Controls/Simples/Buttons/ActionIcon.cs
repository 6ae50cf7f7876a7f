/*
 * Styles an image button as a 36-unit square icon, padded by 7 units, with a background color
 * taken from app resources.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons
{
    public class ActionIcon : ImageButton
    {
        public ActionIcon()
        {
            // The resource must exist, because unboxing null into Color throws.
            Application.Current.Resources.TryGetValue("ActionIconBackgroundColor", out object backgroundColor);
            BackgroundColor= (Color)(backgroundColor);
            WidthRequest = 36;
            HeightRequest = 36;
            Padding = 7;
            Margin = 0;
        }
    }
}
