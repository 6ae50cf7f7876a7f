/*
 * Code-behind for a compiled-XAML StackLayout view whose content is defined in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DetailsViewTotal : StackLayout
    {
        public DetailsViewTotal ()
        {
            // Builds the children declared in the paired XAML; without this call the layout stays
            // empty.
            InitializeComponent ();
        }
    }
}
