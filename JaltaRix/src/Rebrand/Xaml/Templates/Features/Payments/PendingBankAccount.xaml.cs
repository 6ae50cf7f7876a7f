/*
 * Defines a list cell whose layout is built from its compiled XAML, plus two click-event handlers.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingBankAccount : ViewCell
	{
		public PendingBankAccount ()
		{
			// Builds the cell's view tree from the XAML compiled at build time; named elements
			// stay null until this call runs.
			InitializeComponent ();
		}
        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {

        }

        private void SVGIconButton_SVGIconClickedEvent_1(object sender, EventArgs e)
        {

        }
    }
}
