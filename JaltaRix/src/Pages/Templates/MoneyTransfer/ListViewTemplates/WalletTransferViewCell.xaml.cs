/*
 * A Xamarin.Forms list view cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WalletTransferViewCell : ViewCell {
		public WalletTransferViewCell() {
			// Creates the cell's XAML-declared views.
			InitializeComponent();
		}
	}
}
