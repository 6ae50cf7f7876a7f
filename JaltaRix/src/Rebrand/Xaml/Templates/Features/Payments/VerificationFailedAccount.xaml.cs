/*
 * A list cell whose layout comes from its paired XAML, compiled at build time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificationFailedAccount : ViewCell
    {
        public VerificationFailedAccount()
        {
            // Builds the views declared in the XAML; named elements stay unset until this runs.
            InitializeComponent();
        }

        void SVGIconButton_SVGIconClickedEvent(System.Object sender, System.EventArgs e)
        {

        }
    }
}
