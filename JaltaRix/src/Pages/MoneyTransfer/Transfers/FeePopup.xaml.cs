/*
 * Shows the money transfer fee schedule for the free, standard and premium tiers in a popup. The
 * constructor resolves the API service and subscribes to Appearing. Each time the popup appears,
 * premium subscribers lose the upgrade button, then the fees are fetched and written into labels.
 * Upgrading closes the popup before opening account settings.
 */
using System;
using System.Linq;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Pages.Account;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeePopup : BasePopupPage
    {
		private readonly MoneyTransferApiService _moneyTransferApiService;

		public FeePopup()
        {
			_moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

			InitializeComponent();

			Appearing += FeePopup_Appearing;
		}

		void FeePopup_Appearing(object sender, EventArgs e)
		{
		    //Fill in Fee amounts
		    if (UserData.ActiveSubscription.Tier == (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Premium)
		    {
		        UpgradeButton.IsVisible = false; //Hide upgrade button
		        Grid.SetColumnSpan(CloseButton, 2); //Make Close button full width
		    }

            PopulateFeeInfoLabels();
		}

		void CloseButton_Clicked(object sender, EventArgs e)
		{
			Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Being async void, this cannot be awaited or observed by the caller, so every failure is
        /// caught here and sent to Raygun, and the labels keep whatever text they had.
        /// </summary>
        private async void PopulateFeeInfoLabels()
        {
            try
            {
                //Pull the new Send Money info from the API.
                GetTransferFeesResult response = await _moneyTransferApiService.GetTransferFeesAsync();

                MoneyTransferFees fees = response.Value;

                // Label changes are posted to the main thread because the code after the await may
                // resume on another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Tier0, Tier1 and Tier2 fill the free, standard and premium labels. C uses
                    // the current culture's currency and N1 gives one decimal, so FlatFee 1 and
                    // FeePercentage 2.5 show as "$1.00 … 2.5%" under a US culture.
                    labelFreeUserFeesLine1.Text = $"• {fees.Tier0.FlatFee:C} flat rate plus a {fees.Tier0.FeePercentage:N1}% of the payment amount.";
                    labelFreeUserFeesLine2.Text = $"• {fees.Tier0.FirstTransferFlatFee:C} one-time processing fee with the first payment.";

                    labelStandardUserFeesLine1.Text = $"• {fees.Tier1.FlatFee:C} flat rate + {fees.Tier1.FeePercentage:N1}% of the payment amount.";
                    labelStandardUserFeesLine2.Text = $"• {fees.Tier1.FirstTransferFlatFee:C} one-time processing fee with the first payment.";

                    // Only Tier2's percentage is read, and the second line is fixed text.
                    labelPremiumUserFeesLine1.Text = $"• {fees.Tier2.FeePercentage:N1}% of the payment amount.";
                    labelPremiumUserFeesLine2.Text = $"• No flat rate or processing fees.";
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void UpgradeAccountButtonTapped_Async(object sender, EventArgs e)
        {
            _eventTrackingService.TrackPaymentsCtaUpgrade();

            // The popup is closed and awaited before the settings page is pushed onto the detail
            // navigation.
            await ClosePopup();
            await _mainNavigationService.Detail_PushAsync(new AccountSettingsPage());
        }
	}
}
