/*
 * A StackLayout template whose child views come from its XAML markup, compiled at build time.
 */
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferTime : StackLayout
    {
        public TransferTime()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
