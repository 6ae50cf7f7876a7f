/*
 * A StackLayout whose contents come from its paired XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Models.MoneyTransfer;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsViewScheduledTime : StackLayout
    {
        public DetailsViewScheduledTime()
        {
            // Builds the XAML-declared children; named elements are null until this has run.
            InitializeComponent();
        }
    }
}
