/*
 * A StackLayout-based view whose children are declared in its XAML, compiled ahead of time.
 */
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledInitialsAndFullNotes : StackLayout
    {
        public CanceledInitialsAndFullNotes()
        {
            // Loads the XAML-declared children into this layout.
            InitializeComponent();
        }
    }
}
