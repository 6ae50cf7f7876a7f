/*
 * Holds the state of a money transfer form and turns it into one of two requests for review. The
 * page sets Amount, the funding source and the send options; SetPaymentTotal stores the fee quote,
 * and BuildPaymentForReview then fills either PaymentForReview for an immediate transfer or
 * ScheduledPaymentForReview for a dated or recurring one. BuildPaymentForReview needs Amount, Fee,
 * SelectedFundingSource and MoneyTransferManager.Customer set, so the fee quote has to be taken
 * first. Every property except FirstTransaction and TransferKeyGuid notifies through SetProperty.
 */
using System;
using System.Net.WebSockets;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class CreateTransferPageViewModel : BasePageViewModel
    {
        public CreateTransferPageViewModel()
        {
        }

        #region Properties

        MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        public MoneyTransferManager MoneyTransferManager
        {
            get => _moneyTransferManager;
            set => SetProperty(ref _moneyTransferManager, value);
        }

        GetMoneyTransferFundingSourceResponse _selectedFundingSource;
        public GetMoneyTransferFundingSourceResponse SelectedFundingSource
        {
            get => _selectedFundingSource;
            set => SetProperty(ref _selectedFundingSource, value);
        }

        string _amountString = string.Empty;
        public string AmountString
        {
            get => _amountString;
            set => SetProperty(ref _amountString, value);
        }

        decimal? _amount;
        public decimal? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }
        
        decimal? _fee;
        public decimal? Fee
        {
            get => _fee;
            set => SetProperty(ref _fee, value);
        }

        decimal? _totalAmount;
        public decimal? TotalAmount
        {
            get => _totalAmount;
            set => SetProperty(ref _totalAmount, value);
        }

        string _initials;
        public string Initials
        {
            get => _initials;
            set => SetProperty(ref _initials, value);
        }

        string _recipientFullname;
        public string RecipientFullName
        {
            get => _recipientFullname;
            set => SetProperty(ref _recipientFullname, value);
        }
        bool FirstTransaction { get; set; }

        /// <summary>
        /// Captured when the view model is created; only its date part matters when a payment is
        /// built.
        /// </summary>
        DateTime _sendDateTime = DateTime.Now;
        public DateTime SendDateTime
        {
            get => _sendDateTime;
            set => SetProperty(ref _sendDateTime, value);
        }

        CreateMoneyTransferRequest _paymentForReview;
        public CreateMoneyTransferRequest PaymentForReview
        {
            get => _paymentForReview;
            set => SetProperty(ref _paymentForReview, value);
        }

        CreateMoneyTransferScheduledPaymentRequest _scheduledPaymentForReview;
        public CreateMoneyTransferScheduledPaymentRequest ScheduledPaymentForReview
        {
            get => _scheduledPaymentForReview;
            set => SetProperty(ref _scheduledPaymentForReview, value);
        }

        /// <summary>
        /// Made once per instance and never changed, so every immediate request built by the same
        /// view model carries the same Key.
        /// </summary>
        Guid TransferKeyGuid { get; } = Guid.NewGuid();

        /// <summary>
        /// Read only when FulfillingRequest is true, to link the payment to this request's ItemID.
        /// </summary>
        PaymentDetailsPageViewModel _request;
        public PaymentDetailsPageViewModel Request
        {
            get => _request;
            set => SetProperty(ref _request, value);
        }

        bool _isScheduledPayment;
        public bool IsScheduledPayment
        {
            get => _isScheduledPayment;
            set => SetProperty(ref _isScheduledPayment, value);
        }

        bool _isRecurring;
        public bool IsRecurringPayment
        {
            get => _isRecurring;
            set => SetProperty(ref _isRecurring, value);
        }
        
        bool _canSendPayment;
        public bool CanSendPayment
        {
            get => _canSendPayment;
            set => SetProperty(ref _canSendPayment, value);
        }

        bool _fulfillingRequest;
        public bool FulfillingRequest
        {
            get => _fulfillingRequest;
            set => SetProperty(ref _fulfillingRequest, value);
        }

        #endregion

        #region Payment

        /// <summary>
        /// The amounts a payment may have: $10 to $5000, as the amount memo says.
        /// </summary>
        public bool IsAmountValid => Amount != null && Amount >= 10 && Amount <= 5000;

        /// <summary>
        /// Takes the fee quote for the amount: the fee and the total the summary shows.
        /// </summary>
        public void SetPaymentTotal(GetPaymentTotalResponse paymentTotal)
        {
            // A null paymentTotal throws here. BuildPaymentForReview reads only Fee from this
            // quote; TotalAmount is not used there.
            Fee = paymentTotal.FeeAmount;
            TotalAmount = paymentTotal.TotalAmount;
        }

        /// <summary>
        /// Builds the request the confirm popup sends, from the amount, the fee quote, the selected
        /// funding source and the customer; false while one of them is missing. Only a same-day,
        /// one-off payment is sent at once; a later send date or a recurring payment is scheduled
        /// (the date part only).
        /// </summary>
        public bool BuildPaymentForReview(string description)
        {
            // Computed before the checks below, so it is updated even when the method returns
            // false. Only dates are compared: a SendDateTime later today is not scheduled, any
            // time tomorrow is, and a past day is sent at once.
            IsScheduledPayment = SendDateTime.Date > DateTime.Today;

            // Returning here leaves PaymentForReview and ScheduledPaymentForReview as they were,
            // including any request built by an earlier call.
            if (Amount == null || Fee == null || SelectedFundingSource == null || MoneyTransferManager.Customer == null)
            {
                return false;
            }

            var clearingType = SelectedFundingSource.HasExpressPay ? MoneyTransferClearingType.EXPRESS : MoneyTransferClearingType.STANDARD;
            // Request is read without a null check, so it has to be set whenever FulfillingRequest
            // is true.
            int? requestId = FulfillingRequest ? Request.ItemID : (int?)null;

            // A recurring payment is scheduled even for today: IsRecurringPayment true with
            // today's date gives ScheduledWhen equal to today and Repeat true.
            if (IsScheduledPayment || IsRecurringPayment)
            {
                // The scheduled request uses the internal customer and funding source ids and
                // carries no Key.
                ScheduledPaymentForReview = new CreateMoneyTransferScheduledPaymentRequest
                {
                    Amount = Amount.Value,
                    Fee = Fee.Value,
                    SourceCustomerId = MoneyTransferManager.Customer.Id,
                    SourceFundingSourceId = SelectedFundingSource.Id,
                    ClearingType = clearingType,
                    MoneyTransferRequestId = requestId,
                    Description = description,
                    Repeat = IsRecurringPayment,
                    ScheduledWhen = SendDateTime.Date
                };
            }
            else
            {
                // Building this does not clear ScheduledPaymentForReview, nor the reverse, so a
                // request from an earlier build may still be set; which one is current follows
                // IsScheduledPayment or IsRecurringPayment. This request carries both the internal
                // and external funding source ids and the external customer id.
                PaymentForReview = new CreateMoneyTransferRequest
                {
                    Key = TransferKeyGuid,
                    MoneyTransferRequestId = requestId,
                    Description = description,
                    Amount = Amount.Value,
                    Fee = Fee.Value,
                    SourceFundingSourceId = SelectedFundingSource.Id,
                    ExternalSourceFundingSourceId = SelectedFundingSource.ExternalId,
                    ClearingType = clearingType,
                    ExternalSourceCustomerId = MoneyTransferManager.Customer.ExternalId
                };
            }

            return true;
        }

        #endregion
    }
}
