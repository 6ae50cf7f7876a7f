/*
 * Code-behind for a StackLayout template whose XAML is compiled at build time and loaded by the
 * constructor.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestStatusNameAmount : Xamarin.Forms.StackLayout
    {
        public RequestStatusNameAmount()
        {
            // Creates the child views declared in the paired XAML; without this call the layout
            // stays empty.
            InitializeComponent ();
        }
    }
}
