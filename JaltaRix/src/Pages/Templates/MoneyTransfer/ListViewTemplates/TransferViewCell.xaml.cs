/*
 * A Xamarin.Forms ViewCell whose layout is declared in XAML, compiled at build time.
 */
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferViewCell : ViewCell
    {
        public TransferViewCell()
        {
            // Builds the views declared in the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
