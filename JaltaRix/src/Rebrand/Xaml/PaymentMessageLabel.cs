using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The message text inside a PaymentMessageFrame (white on the purple bubble).
    /// </summary>
    public class PaymentMessageLabel : BCLabel
    {
        public PaymentMessageLabel()
        {
            FontSize = 14;
            this.SetDynamicResource(TextColorProperty, "NeutralsWhite");
        }
    }
}
