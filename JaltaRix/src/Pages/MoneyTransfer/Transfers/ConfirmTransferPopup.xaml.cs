/*
 * Shows a payment confirmation message with the amount, fee and total, and every button dismisses
 * all open popups; only the confirm button sets Confirmed, so it stays false after close or
 * cancel.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmTransferPopup
    {
        public bool Confirmed { get; set; }
        private MoneyTransferManager MoneyTransferData { get; set; }
        private GetPaymentTotalResponse FeeResponse { get; set; }

        public ConfirmTransferPopup(MoneyTransferManager mtd, GetPaymentTotalResponse feeResponse, decimal amount)
        {
            InitializeComponent();
            MoneyTransferData = mtd;
            FeeResponse = feeResponse;

            if (FeeResponse != null)
            {
                // A total of zero or less leaves the text from the XAML unchanged.
                if (FeeResponse.TotalAmount > 0)
                {
                    // C2 with the current culture gives two decimals and the local symbol. For
                    // example, in en-US an amount of 50, fee 1.5 and total 51.5 show as $50.00,
                    // $1.50 and $51.50. The total is shown as received, not summed here.
                    ConfirmationText.Text = $"By tapping the confirm payment button below, you agree to send " +
                        $"{amount.ToString("C2", CultureInfo.CurrentCulture)} to {MoneyTransferData.CoparentName}, " +
                        $"plus a service fee of {FeeResponse.FeeAmount.ToString("C2", CultureInfo.CurrentCulture)} for a total charge of " +
                        $"{FeeResponse.TotalAmount.ToString("C2", CultureInfo.CurrentCulture)}";
                }
            }
            else
            {
                // Without a fee response the popup dismisses itself unawaited, since a constructor
                // cannot await.
                PopupNavigation.Instance.PopAllAsync();
            }
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAllAsync();
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAllAsync();
        }

        private async void ConfirmTransferButton_Clicked(object sender, EventArgs e)
        {
            // This is set before popping, so the flag is already true when the popup closes.
            Confirmed = true;
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
