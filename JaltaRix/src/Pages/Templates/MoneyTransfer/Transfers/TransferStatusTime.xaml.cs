/*
 * Code-behind for a StackLayout whose content is defined in XAML, compiled at build time; the
 * constructor only loads that markup.
 */
using ALRITRA.Core.Models.MoneyTransfer;

using JaltaRix.Models.MoneyTransfer;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferStatusTime : StackLayout
    {
        public TransferStatusTime()
        {
            // Builds the child views declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
