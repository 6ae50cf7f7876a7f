/*
 * Supplies a Xamarin.Forms list cell whose whole layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledPaymentTransferViewCell : ViewCell
    {
        public ScheduledPaymentTransferViewCell()
        {
            // Builds the cell's views from the XAML; named elements stay unset before this call.
            InitializeComponent();
        }
    }
}
