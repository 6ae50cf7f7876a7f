/*
 * Code-behind for a StackLayout whose content comes from XAML compiled at build time.
 */
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsViewAmount : StackLayout
    {
        public DetailsViewAmount()
        {
            // Builds the child views declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
