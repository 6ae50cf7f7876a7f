/*
 * A Xamarin.Forms list cell whose content is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoveFolderViewCell : ViewCell
	{
		public MoveFolderViewCell ()
		{
			// Builds the cell's view from the XAML markup.
			InitializeComponent ();
		}
	}
}
