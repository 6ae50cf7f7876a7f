/*
 * A Xamarin.Forms list cell whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectFileViewCell : ViewCell
	{
		public SelectFileViewCell()
		{
			// Builds the XAML-declared layout.
			InitializeComponent();
		}
	}
}
