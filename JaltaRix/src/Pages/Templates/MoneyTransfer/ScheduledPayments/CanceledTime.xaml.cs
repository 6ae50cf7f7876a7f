/*
 * Code-behind for a StackLayout whose child views are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledTime : StackLayout
    {
        public CanceledTime()
        {
            // Creates the XAML-declared children, so named elements are only usable after this
            // call.
            InitializeComponent();
        }
    }
}
