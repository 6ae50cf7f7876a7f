/*
 * Shows a popup asking the user to confirm cancelling a membership subscription, with its message
 * built from the subscription's plan and next billing date. Every button closes all open popups,
 * and only the confirm button first sets Confirmed, which the caller can read once the popup is
 * gone.
 */
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmSubscriptionCancelPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private readonly MembershipSubscription _subscription;

        /// <summary>
        /// Stays false unless the confirm button is pressed; closing or choosing nevermind leaves
        /// it false.
        /// </summary>
        public bool Confirmed { get; set; }

        public ConfirmSubscriptionCancelPopup(MembershipSubscription subscription)
        {
            InitializeComponent();
            _subscription = subscription;

            // Any plan ID other than the three tier-two IDs below is shown as Standard.
            string planID = "Standard";
            if (_subscription.PlanID == "TP-Premium-Tier2" || _subscription.PlanID == "TP-Premium-Tier2-Android" || _subscription.PlanID == "com.dranevel.subscription.tier2")
                planID = "Premium";
            // Requires NextBillingDate to have a value; the date is written in the current
            // culture's short date pattern, so en-US users see month/day/year.
            ConfirmationDetailsLabel.Text = "Your DraneVel " + planID + " plan's feature will be available until "
                + _subscription.NextBillingDate.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
                + ". Please note the fees associated with some of our features will be impacted by changing subscription levels. Confirm your cancellation below.";
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void NevermindButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Set before popping, so the result is already true when the popup's closing is
            // observed.
            Confirmed = true;
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
