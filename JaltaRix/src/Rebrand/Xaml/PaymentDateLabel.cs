using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The date line of a payment row.
    /// </summary>
    public class PaymentDateLabel : BCLabel
    {
        public PaymentDateLabel()
        {
            FontSize = 14;
            this.SetDynamicResource(TextColorProperty, "NeutralsDarkGray");
        }
    }
}
