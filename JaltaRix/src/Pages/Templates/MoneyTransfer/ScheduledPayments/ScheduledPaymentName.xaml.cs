/*
 * Code-behind for a StackLayout template whose paired XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
        public partial class ScheduledPaymentName : StackLayout {
        public ScheduledPaymentName() {
            // Builds the views declared in the XAML, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
