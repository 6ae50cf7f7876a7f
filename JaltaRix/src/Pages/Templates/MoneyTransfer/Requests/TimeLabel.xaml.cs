/*
 * Code-behind for a StackLayout whose contents are defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeLabel : StackLayout
    {
        public TimeLabel()
        {
            // Builds the XAML-declared child views; this must run before any of them are used.
            InitializeComponent();
        }
    }
}
