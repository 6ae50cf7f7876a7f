/*
 * A StackLayout whose child views are built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AmountFeeTotal : StackLayout
    {
        public AmountFeeTotal()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
