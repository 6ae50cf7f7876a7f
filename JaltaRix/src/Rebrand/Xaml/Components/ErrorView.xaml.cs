/*
 * Code-behind for a content view that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorView : ContentView
    {
        public ErrorView()
        {
            InitializeComponent();
        }
    }
}
