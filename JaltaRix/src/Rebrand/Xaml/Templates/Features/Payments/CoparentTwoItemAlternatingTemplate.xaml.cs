/*
 * A list cell whose layout comes entirely from its XAML, compiled at build time.
 */
using JaltaRix;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentTwoItemAlternatingTemplate : ViewCell
    {
        public CoparentTwoItemAlternatingTemplate()
        {
            // Creates the views declared in the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
