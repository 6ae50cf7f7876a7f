using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Labels
{
    /// <summary>
    /// A bold, centred title, as empty-state pages show under their icon.
    /// </summary>
    public class TPPageTitle : BCLabelBold
    {
        public TPPageTitle()
        {
            FontSize = 18;
            HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
