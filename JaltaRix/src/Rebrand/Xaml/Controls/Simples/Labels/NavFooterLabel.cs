using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Labels
{
    /// <summary>
    /// The caption under a tab icon of the bottom navigation footer.
    /// </summary>
    public class NavFooterLabel : BCLabel
    {
        public NavFooterLabel()
        {
            FontSize = 11;
            HorizontalOptions = LayoutOptions.Center;
            HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
