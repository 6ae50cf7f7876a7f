/*
 * Code-behind for a list cell whose layout is defined in compiled XAML; its constructor only loads
 * that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleItemTemplate : ViewCell
    {
        public SingleItemTemplate()
        {
            // Builds the cell's view from the paired XAML, so named elements exist afterwards.
            InitializeComponent();
		}
    }
}
