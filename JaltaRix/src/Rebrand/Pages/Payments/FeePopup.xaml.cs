/*
 * Shows a popup listing the transfer fees for three subscription tiers. Each time it appears, it
 * hides the upgrade button for tier 2 users and loads the fees from the money transfer API into
 * the labels. The upgrade tap records an event, pops sub-pages and then broadcasts an
 * upgrade-navigation message.
 */
using JaltaRix.Data;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Models.MoneyTransfer;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeePopup : BaseBCPopupPage
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;

        public FeePopup()
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            InitializeComponent();
            // Fees are fetched on every appearance rather than once in the constructor, so
            // reopening the popup refreshes them.
            Appearing += FeePopup_Appearing;
        }

        private void FeePopup_Appearing(object sender, EventArgs e)
        {
            // Hide the upgrade button if user is on premium.
            if (UserData.ActiveSubscription.Tier == 2)
            {
                // Visibility is changed on the main thread because UI elements must not be touched
                // from other threads.
                Device.BeginInvokeOnMainThread(() => { UpgradeButton.IsVisible = false; });
            }

            PopulateFeeInfoLabels();
		}

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Being async void, callers cannot await it, so its own catch is what keeps API failures
        /// from escaping.
        /// </summary>
        private async void PopulateFeeInfoLabels()
        {
            try
            {
                var feesResult = await _moneyTransferApiService.GetTransferFeesAsync();
                var fees = feesResult.Value;

                // Label text uses the current culture's currency format (:C) and one-decimal
                // percentages (:N1), so a FeePercentage of 2.9 renders as "2.9%".
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Free
                    labelFreeUserFeesLine1.Text = $"• {fees.Tier0.FlatFee:C} flat rate plus a {fees.Tier0.FeePercentage:N1}% of the payment amount.";
                    labelFreeUserFeesLine2.Text = $"• {fees.Tier0.FirstTransferFlatFee:C} one-time processing fee with the first payment.";

                    // Standard
                    labelStandardUserFeesLine1.Text = $"• {fees.Tier1.FlatFee:C} flat rate + {fees.Tier1.FeePercentage:N1}% of the payment amount.";
                    labelStandardUserFeesLine2.Text = $"• {fees.Tier1.FirstTransferFlatFee:C} one-time processing fee with the first payment.";

                    // Premium
                    labelPremiumUserFeesLine1.Text = $"• {fees.Tier2.FeePercentage:N1}% of the payment amount.";
                    labelPremiumUserFeesLine2.Text = "• No flat rate or processing fees.";
                });
            }
            catch (Exception e)
            {
                // Failures are reported and the labels keep their previous text.
                RaygunHelper.SendInBackground(e);
            }
        }
		
		private async void UpgradeAccountButtonTapped_Async(object sender, EventArgs e)
        {
            _eventTrackingService.TrackPaymentsCtaUpgrade();
            await _mainNavigationService.PopSubPagesAsync();
            
            // The message goes out only after sub-pages are popped, so subscribers navigate from
            // the main page.
            MessagingCenter.Send(Application.Current, "NavigateToUpgradePage", 0);
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

    }
}
