/*
 * Code-behind for a StackLayout whose children are declared in XAML compiled at build time.
 */
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsShortDescription : StackLayout
    {
        public InitialsShortDescription()
        {
            // Builds the XAML-declared child views; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
