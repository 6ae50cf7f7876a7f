/*
 * Code-behind for a compiled XAML Image template; the constructor applies the settings from its
 * paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestStatusImage : Image
    {        
        public RequestStatusImage()
		{
			InitializeComponent();
		}
	}
}
