/*
 * Code-behind for a stack layout whose content is defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.MoneyTransferTemplates.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledPaymentName : StackLayout
    {
        public ScheduledPaymentName()
        {
            // Builds the child views declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
