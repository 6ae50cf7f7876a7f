/*
 * Defines a StackLayout view whose content comes from its paired XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.Models.MoneyTransfer;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InitialsShortDescription : StackLayout
	{
        public InitialsShortDescription()
		{
			// Builds the children declared in the XAML, so named elements exist only after this
			// call.
			InitializeComponent ();
		}
	}
}
