/*
 * Turns the base framed entry into a phone input. After the base constructor builds entryControl,
 * the entry is moved into a horizontal row behind a "+1" label and a thin divider.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Entries
{
    public class VerifyPhoneNumberEntry : PrimaryEntry
    {
        public Label prefix { get; set; }
        public VerifyPhoneNumberEntry() : base()
        {
            // Redefining the layout to use a prefix

            prefix = new Label()
            {
                Text = "+1",
                FontSize = 16,
                Margin = new Thickness(8, 0),
                VerticalOptions = LayoutOptions.Center
            };

            Application.Current.Resources.TryGetValue("EntryBorderColor", out object verticalDividerColor);
            var verticalDivider = new BoxView()
            {
                WidthRequest = 1,
                Color = (Color)verticalDividerColor,
                VerticalOptions = LayoutOptions.Fill,
                Margin = 0
            };

            // A limit of 10 characters fits a ten-digit number typed without separators after the
            // fixed +1.
            entryControl.Keyboard = Keyboard.Telephone;
            entryControl.MaxLength = 10;
            var newlayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = 0,
                Padding = 0,
                Children = { prefix, verticalDivider, entryControl }
            };



            Content = newlayout;
            // This clears the base's horizontal padding of 8, and the prefix's own 8-unit margin
            // gives the left spacing instead.
            Padding = 0;
            HeightRequest = 50;
        }
    }
}
