using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Labels
{
    /// <summary>
    /// The body text of a page, in the theme's page text colour.
    /// </summary>
    public class TPPageText : BCLabel
    {
        public TPPageText()
        {
            FontSize = 16;
            this.SetDynamicResource(TextColorProperty, "PageTextFontColor");
        }
    }
}
