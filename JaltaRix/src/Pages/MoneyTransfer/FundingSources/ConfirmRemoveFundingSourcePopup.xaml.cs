/*
 * Asks the user to confirm removing a funding source, naming it in the prompt. Both buttons close
 * all open popups, but only the confirm button first sets Confirmed, which otherwise stays false.
 */
using Rg.Plugins.Popup.Pages;
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.FundingSources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmRemoveFundingSourcePopup : PopupPage
    {
        public bool Confirmed { get; set; }

        public ConfirmRemoveFundingSourcePopup(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            InitializeComponent();

            this.ConfirmationText.Text = $"Are you sure you want to remove {fundingSource.Name}?";
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Set before popping so the flag is already true once the popup closes.
            this.Confirmed = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }
    }
}
