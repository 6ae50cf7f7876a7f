/*
 * Cancels a scheduled recurring payment: the cancel button sends a Canceled status for the item's
 * ID to the money-transfer API and, on success, broadcasts "CancelRecurringPayment" and calls
 * ClosePopup, while the header close tap only calls ClosePopup.
 */
using System;

using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelRecurringPaymentPopup
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;

        private PaymentItemListViewModel _item;

        public CancelRecurringPaymentPopup(PaymentItemListViewModel item)
        {
            // Taken from the global service provider, not passed in like the item.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            InitializeComponent();

            _item = item;
        }

        private async void CancelButton_ClickedAsync(object sender, EventArgs e)
        {
            var requestPayment = new UpdateMoneyTransferScheduledPaymentStatus
            {
                Id = _item.ItemID,
                Status = MoneyTransferScheduledPaymentStatus.Canceled
            };

            var result = await _moneyTransferApiService.UpdateScheduledPaymentStatusAsync(requestPayment);
            // On failure nothing is broadcast and the popup stays open, so the user can press
            // cancel again or close it.
            if(result.Success)
            {
                // Subscribers registered on Application.Current under this message name receive
                // "ok" as the argument.
                MessagingCenter.Send(Application.Current, "CancelRecurringPayment", "ok");
                await ClosePopup();
            }
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
