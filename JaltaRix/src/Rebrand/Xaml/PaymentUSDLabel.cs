namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The dollar amount of a payment row.
    /// </summary>
    public class PaymentUSDLabel : BCLabelBold
    {
        public PaymentUSDLabel()
        {
            FontSize = 16;
        }
    }
}
