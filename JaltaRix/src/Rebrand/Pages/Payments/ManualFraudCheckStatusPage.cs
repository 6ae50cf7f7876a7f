/*
 * Defines a page whose XAML is compiled at build time, built on the base page with fixed flags.
 */
namespace JaltaRix.Rebrand.Pages.Payments {
	[Xamarin.Forms.Xaml.XamlCompilation (Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ManualFraudCheckStatusPage : JaltaRix.Rebrand.Xaml.Controls.BasePage {
		public ManualFraudCheckStatusPage () : base (true, true, true, false) {
			// Creates the controls declared in the page's markup.
			InitializeComponent ();
		}
	}
}
