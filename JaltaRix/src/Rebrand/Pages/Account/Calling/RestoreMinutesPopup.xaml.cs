/*
 * Offers to restore previously bought minutes, keeping the purchase page it was opened from so
 * that the restore button can close the popup and then call that page's AttemptRestore. The cancel
 * and different-email buttons only close it.
 */
using System;
using JaltaRix.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.Calling
{

    public partial class RestoreMinutesPopup : BasePopupPage
    {
        /// <summary>
        /// Set once in the constructor and read only by the restore handler.
        /// </summary>
        private PurchaseMinutesPage _purchaseMinutesPage;

        public RestoreMinutesPopup(PurchaseMinutesPage purchaseMinutesPage)
        {
            InitializeComponent();
            _purchaseMinutesPage = purchaseMinutesPage;
            
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                // Errors from closing the popup are reported in the background, not rethrown.
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void RestoreButton_Clicked(object sender, EventArgs e)
        {
            // The popup is closed before AttemptRestore runs. Unlike the cancel handler, this one
            // has no catch.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

            _purchaseMinutesPage.AttemptRestore();
        }

        private async void UseDifferentEmailButton_Clicked(object sender, EventArgs e)
        {
            // Only closes the popup and attempts no restore.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
