using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Labels
{
    /// <summary>
    /// Smaller secondary text under a heading or field, in the theme's detail text colour.
    /// </summary>
    public class DetailText : BCLabel
    {
        public DetailText()
        {
            FontSize = 14;
            this.SetDynamicResource(TextColorProperty, "PageDetailTextFontColor");
        }
    }
}
