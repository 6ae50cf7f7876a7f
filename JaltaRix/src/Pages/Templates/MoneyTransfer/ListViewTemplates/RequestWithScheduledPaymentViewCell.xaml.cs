/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its XAML, which is compiled at
 * build time.
 */
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestWithScheduledPaymentViewCell : ViewCell
    {
        public RequestWithScheduledPaymentViewCell()
        {
            // Loads the XAML-defined layout into this cell, so it must run before the cell is
            // displayed.
            InitializeComponent();
        }
    }
}
