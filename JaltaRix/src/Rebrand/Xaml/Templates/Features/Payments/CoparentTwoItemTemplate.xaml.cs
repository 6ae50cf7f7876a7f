/*
 * A list cell whose whole layout is built from its compiled XAML; the constructor only loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentTwoItemTemplate : ViewCell
    {
        public CoparentTwoItemTemplate()
        {
            InitializeComponent();
        }
    }
}
