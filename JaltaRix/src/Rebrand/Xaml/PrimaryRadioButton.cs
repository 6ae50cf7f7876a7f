using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The brand's radio button, in the primary purple.
    /// </summary>
    public class PrimaryRadioButton : RadioButton
    {
        public PrimaryRadioButton()
        {
            this.SetDynamicResource(BorderColorProperty, "PrimaryPurple");
        }
    }
}
