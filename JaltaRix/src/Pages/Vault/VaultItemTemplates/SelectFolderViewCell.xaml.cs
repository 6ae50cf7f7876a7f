/*
 * Code-behind for a list cell whose visual content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectFolderViewCell : ViewCell
    {
        public SelectFolderViewCell()
        {
            // Builds the XAML-defined layout; without this call the cell has no view to show.
            InitializeComponent();
        }
    }
}
