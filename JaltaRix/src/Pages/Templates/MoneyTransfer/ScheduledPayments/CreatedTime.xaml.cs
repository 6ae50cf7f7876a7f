/*
 * A stack layout with no code of its own, whose children come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatedTime : StackLayout
    {
        public CreatedTime()
        {
            // Builds the child views declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
