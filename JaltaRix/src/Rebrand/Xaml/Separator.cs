using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// A one-unit line across its parent in the theme's border gray.
    /// </summary>
    public class Separator : BoxView
    {
        public Separator()
        {
            HeightRequest = 1;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            this.SetDynamicResource(ColorProperty, "NeutralsBorderGray");
        }
    }
}
