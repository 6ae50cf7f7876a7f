/*
 * Code-behind for a StackLayout whose children come from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Runtime.CompilerServices;
using JaltaRix;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Transfers {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferStatusAndName : StackLayout {
        public TransferStatusAndName() {
            // Creates the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
