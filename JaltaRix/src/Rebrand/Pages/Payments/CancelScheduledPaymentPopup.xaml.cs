/*
 * Cancels one scheduled payment through the money transfer API when the popup's cancel button is
 * pressed. The payment list item passed in at construction supplies the id for a status update to
 * Canceled. On success it broadcasts a "CancelScheduledPayment" message and closes; otherwise the
 * popup stays open.
 */
using System;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelScheduledPaymentPopup : BaseBCPopupPage
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private PaymentItemListViewModel _item;
        
        public CancelScheduledPaymentPopup(PaymentItemListViewModel item)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            InitializeComponent();

            _item = item;
        }

        private async void CancelButton_ClickedAsync(object sender, EventArgs e)
        {
            var request = new UpdateMoneyTransferScheduledPaymentStatus()
            {
                Id = _item.ItemID,
                Status = MoneyTransferScheduledPaymentStatus.Canceled
            };

            var result = await _moneyTransferApiService.UpdateScheduledPaymentStatusAsync(request);
            // A false result sends no message and leaves the popup open.
            if (result.Success == true)
            {
                // Subscribers on Application.Current for this message name receive "ok" before the
                // popup closes.
                MessagingCenter.Send(Application.Current, "CancelScheduledPayment", "ok");
                await ClosePopup();
            }
        }
        
        /// <summary>
        /// Dismisses the popup without sending any status request.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
