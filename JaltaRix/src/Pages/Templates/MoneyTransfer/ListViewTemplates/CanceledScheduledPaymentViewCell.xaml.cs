/*
 * A Xamarin.Forms list cell whose layout is defined in XAML that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledScheduledPaymentViewCell : ViewCell
    {
        public CanceledScheduledPaymentViewCell()
        {
            // Builds the child views declared in the XAML markup; the cell has no content without
            // this call.
            InitializeComponent();
        }
    }
}
