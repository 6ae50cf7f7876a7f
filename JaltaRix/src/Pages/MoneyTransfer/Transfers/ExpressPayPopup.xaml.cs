/*
 * Shows a popup that offers to send the user to funding sources. Close and Later simply dismiss
 * it, while Got it dismisses it and then opens the funding sources page with the same transfer
 * manager.
 */
using System;
using JaltaRix.Controls.Pages;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    /// <summary>
    /// Interaction logic for ExpressPayPopup.xaml
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpressPayPopup : BasePopupPage
    {
        /// <summary>
        /// Held only so it can be passed on to the funding sources page.
        /// </summary>
        MoneyTransferManager _moneyTransferManager;
        public ExpressPayPopup(MoneyTransferManager moneyTransferManager)
        {
            InitializeComponent();

            _moneyTransferManager = moneyTransferManager;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops whichever popup is on top of the Rg popup stack.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void GotItButton_Clicked(object sender, EventArgs e)
        {
            // Awaited, so the popup is gone before the new page is pushed.
            await ClosePopup();
            await _mainNavigationService.Detail_PushAsync(new FundingSourcesPage(_moneyTransferManager));
        }

        private async void LaterButton_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
