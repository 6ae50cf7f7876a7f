/*
 * A StackLayout with compiled XAML whose only code is a constructor that loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledInitialsAndNotes : StackLayout
    {
        public CanceledInitialsAndNotes()
        {
            // Builds the children declared in the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
