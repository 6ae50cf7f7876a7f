/*
 * Shows a confirmation prompt naming a funding source and closes on any of its three actions,
 * leaving Confirmed true only when the confirm button was used.
 */
using JaltaRix.Rebrand.Xaml.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts {
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class RemoveOnlyBankAccountPopup : BaseBCPopupPage {	
	    /// <summary>
	    /// Stays false when the popup is dismissed through the close button or the header's close
	    /// tap.
	    /// </summary>
	    public bool Confirmed { get; set; }
        public RemoveOnlyBankAccountPopup(ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse fundingSource) {
            InitializeComponent();

            // String concatenation treats a null Name as empty, so the prompt still renders.
            this.ConfirmationLabel.Text = "Are you sure you want to remove " + fundingSource.Name + "?";
        }

        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await ClosePopup();
        }

        async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Set before closing so the result is already recorded when the popup goes away.
            Confirmed = true;
            await ClosePopup();
        }

        async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
