/*
 * Code-behind for a list cell whose layout comes from its paired XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.ViewModels.Features.Payments;


namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentSingleItemTemplate : ViewCell
    {
        public CoparentSingleItemTemplate()
        {
            // Builds the elements declared in the XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
