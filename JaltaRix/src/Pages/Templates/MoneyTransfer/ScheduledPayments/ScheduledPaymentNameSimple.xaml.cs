/*
 * Code-behind for a StackLayout whose child views are declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduledPaymentNameSimple : StackLayout
	{
		public ScheduledPaymentNameSimple()
		{
			// Builds the XAML-declared children; without this call the layout stays empty.
			InitializeComponent();
		}
	}
}
