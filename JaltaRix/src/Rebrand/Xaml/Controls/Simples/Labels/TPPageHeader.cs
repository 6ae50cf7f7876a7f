using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Labels
{
    /// <summary>
    /// The bold heading at the top of a page's body.
    /// </summary>
    public class TPPageHeader : BCLabelBold
    {
        public TPPageHeader()
        {
            FontSize = 20;
        }
    }
}
