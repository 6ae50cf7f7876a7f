/*
 * Code-behind for a StackLayout whose content is defined in build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsFullDescription : StackLayout
    {
        public InitialsFullDescription()
        {
            // Loads the XAML-defined children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
