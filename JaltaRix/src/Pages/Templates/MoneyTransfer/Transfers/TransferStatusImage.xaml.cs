/*
 * Image element whose look is defined in its paired XAML, loaded at construction.
 */
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferStatusImage : Image
    {
        public TransferStatusImage()
        {
            // Applies the properties set in the XAML markup to this image.
            InitializeComponent();
        }
    }
}
