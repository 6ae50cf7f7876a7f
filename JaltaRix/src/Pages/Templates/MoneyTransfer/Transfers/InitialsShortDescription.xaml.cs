/*
 * A Xamarin.Forms stack layout whose child views come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsShortDescription : StackLayout
    {
        /// <summary>
        /// Without this call the layout would stay empty.
        /// </summary>
        public InitialsShortDescription() => InitializeComponent();
    }
}
