/*
 * Code-behind for a StackLayout with build-time-compiled XAML; without the InitializeComponent
 * call in its constructor, the markup's child views are never created.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments {

	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DetailsViewScheduledPaymentFundingSource : StackLayout {

		public DetailsViewScheduledPaymentFundingSource () => this.InitializeComponent ();
	}
}
