/*
 * A popup page type based on BasePopupPage, whose parameterless constructor has an empty body.
 */
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentsDebugPage : BasePopupPage
    {
        public PaymentsDebugPage()
        {
        }
    }
}
