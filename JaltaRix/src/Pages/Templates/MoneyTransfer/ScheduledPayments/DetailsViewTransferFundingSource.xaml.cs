/*
 * Code-behind for a StackLayout whose child views are declared in XAML that is compiled at build
 * time.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsViewTransferFundingSource : global::Xamarin.Forms.StackLayout
    {
        public DetailsViewTransferFundingSource()
        {
            // Builds the XAML-declared children, so they exist only after this call.
            InitializeComponent();
        }
    }
}
