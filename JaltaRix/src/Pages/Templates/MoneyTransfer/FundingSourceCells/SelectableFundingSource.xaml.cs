/*
 * Xamarin.Forms list cell whose visual layout comes from XAML compiled at build time.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundingSourceSelectCell : ViewCell
    {
        public FundingSourceSelectCell()
        {
            // Builds the cell's controls from the XAML markup; elements named in that markup stay
            // null until this call runs.
            InitializeComponent();
        }

        private void OptionsTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
        }
    }
}
