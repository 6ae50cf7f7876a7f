/*
 * The parameterless constructor builds the page's XAML-declared controls before anything else can
 * use them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;

namespace JaltaRix.Pages.MoneyTransfer
{
    public partial class MoneyTransferPage : BaseContentPage
    {
        public MoneyTransferPage()
        {
            InitializeComponent();
        }
    }
}
