/*
 * StackLayout code-behind whose XAML is compiled at build time; the constructor's
 * InitializeComponent call creates every child view declared in that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments {

	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DetailsViewFee : StackLayout {

		public DetailsViewFee () => this.InitializeComponent ();
	}
}
