/*
 * Wraps a single text entry in a white, shadowless frame with rounded corners and a border color
 * from app resources. The entry is exposed so subclasses can move it into a layout of their own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Entries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PrimaryEntry : Frame
    {
        public TPEntry entryControl { get; set; }

        public PrimaryEntry()
        {
            HeightRequest = 50;
            Application.Current.Resources.TryGetValue("EntryBorderColor", out object color);
            BorderColor = (Color)color;
            BackgroundColor = Color.White;
            HasShadow = false;
            CornerRadius = 13;
            Margin = new Thickness(0);
            Padding = new Thickness(8, 0);
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // Defaults for an entry that the extended entries can use as a base.
            entryControl = new TPEntry()
            {
                Placeholder = "Enter a value",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
            };
            // Subclasses can replace Content after this base constructor runs and reuse
            // entryControl in their own layout.
            Content = entryControl;
        }
    }
}
