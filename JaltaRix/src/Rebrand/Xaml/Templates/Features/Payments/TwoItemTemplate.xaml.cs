/*
 * Defines a Xamarin.Forms list cell whose layout comes entirely from its companion XAML, compiled
 * ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoItemTemplate : ViewCell
    {
        public TwoItemTemplate()
        {
            // Builds the views declared in the XAML, so the cell has no content until this runs.
            InitializeComponent();
        }
    }
}
