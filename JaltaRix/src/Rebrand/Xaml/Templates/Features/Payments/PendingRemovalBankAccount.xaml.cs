/*
 * Shows a list cell for a bank account awaiting removal; tapping its icon opens an alert
 * explaining the delay, and any error from that alert goes to RaygunHelper.SendInBackground rather
 * than propagating.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PendingRemovalBankAccount : ViewCell
	{
		public PendingRemovalBankAccount()
		{
			InitializeComponent();
		}

        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// As an async void handler, an uncaught exception here has no caller to receive it and
        /// could end the app, hence the catch.
        /// </summary>
        private async void SVGIconButton_SVGIconClickedEvent_1(object sender, EventArgs e)
        {
            try
            {
                await UserDialogs.Instance.AlertAsync("This account will be removed once all associated payments are done processing.", "Account pending removal", "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
			}
        }
    }
}
