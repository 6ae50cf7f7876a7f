/*
 * Code-behind for a StackLayout template whose children all come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsShortDescriptionNoManageButton : StackLayout
    {
        public InitialsShortDescriptionNoManageButton()
        {
            // Builds the XAML-declared child views into this layout.
            InitializeComponent();
        }
    }
}
