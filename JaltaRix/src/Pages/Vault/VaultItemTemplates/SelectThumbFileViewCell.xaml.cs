/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectThumbFileViewCell : ViewCell
    {
        public SelectThumbFileViewCell():base()
        {
            // Loads the XAML-defined view, so the cell has content.
            InitializeComponent();
        }
    }
}
