/*
 * List view cell whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestViewCell : ViewCell
    {
        public RequestViewCell()
        {
            // Builds the XAML-declared view tree; without it the cell shows nothing.
            InitializeComponent();
        }
    }
}
