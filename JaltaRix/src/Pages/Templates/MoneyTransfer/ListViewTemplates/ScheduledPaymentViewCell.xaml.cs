/*
 * List view cell whose layout lives in its XAML, compiled at build time; the constructor just
 * loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ScheduledPaymentViewCell : global::Xamarin.Forms.ViewCell {
        public ScheduledPaymentViewCell() {
            // Builds the views declared in the XAML; without this call the cell shows nothing.
            InitializeComponent ();
        }
    }
}
