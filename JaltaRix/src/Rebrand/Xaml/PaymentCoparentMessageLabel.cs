using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The message text inside a PaymentCoparentMessageFrame.
    /// </summary>
    public class PaymentCoparentMessageLabel : BCLabel
    {
        public PaymentCoparentMessageLabel()
        {
            FontSize = 14;
        }
    }
}
