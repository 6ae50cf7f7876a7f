/*
 * Code-behind for a StackLayout whose content is declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    public partial class ScheduledPaymentNameWithoutAmountSimple : StackLayout
    {
        public ScheduledPaymentNameWithoutAmountSimple()
        {
            // Builds the children declared in the XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
