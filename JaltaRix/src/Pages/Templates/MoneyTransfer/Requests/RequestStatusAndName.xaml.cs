/*
 * Code-behind for a compiled XAML StackLayout template; the constructor loads its content from the
 * paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestStatusAndName : StackLayout
    {
        public RequestStatusAndName()
        {
			InitializeComponent();
        }
	}
}
