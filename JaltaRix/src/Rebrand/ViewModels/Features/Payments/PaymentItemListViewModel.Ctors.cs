using System;
using Xamarin.Forms;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    /// <summary>
    /// The constructors the Build* methods call: each takes the id, amounts and dates of the item
    /// it lists. The total is the amount plus the fee, which the creator of a transfer pays.
    /// </summary>
    public partial class PaymentItemListViewModel
    {
        public Color AmountTextColor { get; set; }

        public PaymentItemListViewModel(GetMoneyTransferResponse transfer, DateTimeOffset transferDateTime)
        {
            ItemID = transfer.Id;
            _amount = transfer.Amount;
            _fee = transfer.Fee;
            _totalAmount = transfer.Amount + transfer.Fee;
            CreatedDateTime = transferDateTime;
            _updatedDateTime = transfer.LastUpdatedWhen;
        }

        public PaymentItemListViewModel(GetMoneyTransferScheduledPaymentResponse scheduledPayment)
        {
            ItemID = scheduledPayment.Id;
            _amount = scheduledPayment.Amount;
            _fee = scheduledPayment.Fee;
            _totalAmount = scheduledPayment.Amount + scheduledPayment.Fee;
            CreatedDateTime = scheduledPayment.CreatedWhen;
            _updatedDateTime = scheduledPayment.LastUpdatedWhen;
            _scheduledDateTime = scheduledPayment.ScheduledWhen;
        }

        public PaymentItemListViewModel(GetMoneyTransferRequestResponse request)
            : this(request, request.CreatedWhen)
        {
        }

        public PaymentItemListViewModel(GetMoneyTransferRequestResponse request, DateTimeOffset requestDateTime)
        {
            ItemID = request.Id;
            _amount = request.Amount;
            _totalAmount = request.Amount;
            CreatedDateTime = requestDateTime;
            _updatedDateTime = request.LastUpdatedWhen;
        }
    }
}
