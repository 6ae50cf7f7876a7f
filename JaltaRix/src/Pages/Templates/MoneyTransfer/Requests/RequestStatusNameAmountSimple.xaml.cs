/*
 * Code-behind for a Xamarin.Forms StackLayout whose contents are declared in its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestStatusNameAmountSimple : StackLayout
    {
        public RequestStatusNameAmountSimple()
        {
            // Loads the XAML-declared child views; without this call the layout is constructed
            // empty.
            InitializeComponent();
        }
    }
}
