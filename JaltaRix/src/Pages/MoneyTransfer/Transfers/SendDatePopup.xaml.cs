/*
 * A popup page that shows its premium view for subscription tier 2, and whose buttons either close
 * it or close it and then open the account settings page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Pages.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendDatePopup : BasePopupPage
    {
        public SendDatePopup()
        {
            InitializeComponent();
            // Only tier 2 swaps the views; for any other tier the visibility set elsewhere stays
            // unchanged.
            if (UserData.ActiveSubscription.Tier == 2)
            {
                PremiumView.IsVisible = true;
                StandardView.IsVisible = false;
            }
        }
        
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
        
        private async void UpgradeAccountButtonTapped_Async(object sender, EventArgs e)
        {
            // The close is awaited first, so the push starts only after the popup is gone.
            await ClosePopup();
            await _mainNavigationService.Detail_PushAsync(new AccountSettingsPage());
        }
    }
}
