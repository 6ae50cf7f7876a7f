namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The title line of a payment row (who paid whom).
    /// </summary>
    public class PaymentTitleLabel : BCLabelBold
    {
        public PaymentTitleLabel()
        {
            FontSize = 16;
        }
    }
}
