using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The brand's body label: Roboto in the charcoal text colour of the theme. Values set in XAML
    /// replace these defaults.
    /// </summary>
    public class BCLabel : Label
    {
        public BCLabel()
        {
            FontFamily = "Roboto";
            this.SetDynamicResource(TextColorProperty, "NeutralsCharcoal");
        }
    }
}
