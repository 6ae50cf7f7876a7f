/*
 * Code-behind for a StackLayout whose XAML is compiled at build time and loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledPaymentNameWithoutAmount : StackLayout
    {
        public ScheduledPaymentNameWithoutAmount()
        {
            // Builds the child views from the XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
