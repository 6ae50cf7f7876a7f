/*
 * Prepares the state for a transfer screen. SetUp keeps active payment sources, orders them,
 * selects the first and rebuilds SendData as a one-time request for the recipient. It then derives
 * the recipient's initials. Amount reads and writes through to SendData.PaymentRequest.
 */
using AutoMapper;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Dtos.Features;
using JaltaRix.Rebrand.Pages.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.Mobile.Constants.Analytics;
using ALRITRA.Core.Mobile.Constants;
using ALRITRA.Core.Mobile.Enums;
using ALRITRA.Core.Mobile.Enums.Payments;
using ALRITRA.Core.Models.API.Requests.Payments;
using ALRITRA.Core.Models.API.Results.Payments;
using ALRITRA.Core.Models.API.Responses.Payments;
using ALRITRA.Core.Models.UIModels.Payments;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class CreateTransferPageViewModel : BaseViewModel
    {
        public CreateTransferPageViewModel()
        {
            PaymentSources = new ObservableConcurrentCollection<PaymentSourceWithSource>();

            // This SendData has no PaymentRequest, so Amount reads null and ignores writes until
            // SetUp runs.
            SendData = new PaymentProcessedDataDto();
        }

        #region Private Filed

        private PaymentSourcesResponse _paymentSourceResponse;

        #endregion

        #region Public Property

        public string Initials { get; set; }

        public string RecipientFullName { get; set; }

        public decimal? Amount
        {
            get { return SendData?.PaymentRequest?.Amount; }
            // A value set while PaymentRequest is null is silently dropped.
            set
            {
                if (SendData?.PaymentRequest != null)
                    SendData.PaymentRequest.Amount = value;
            }
        }

        public bool FulfillingRequest { get; set; }

        public PaymentProcessedDataDto SendData { get; set; }

        public string AmountString { get; set; }

        public ObservableConcurrentCollection<PaymentSourceWithSource> PaymentSources { get; set; }

        public PaymentSourceWithSource SelectedPaymentSource { get; set; }

        public DateTime SendDateTime { get; set; }

        public bool IsRecurringPayment { get; set; }

        public decimal? Fee { get; set; }

        public decimal? TotalAmount { get; set; }

        public bool CanSendPayment { get; set; }

        #endregion

        /// <summary>
        /// There is no await, so the whole body runs before the call returns. PaymentSources is
        /// never cleared, so a second call appends the sources again.
        /// </summary>
        public async void SetUp(PaymentSourcesResponse paymentSourcesResponse, PaymentDirection paymentDirection, string recipientFirstName)
        {
            RecipientFullName = recipientFirstName;

            _paymentSourceResponse = paymentSourcesResponse;
            // Ordering by a bool descending puts true first: wallets other than
            // PaymentSourceIdConstants.BofaSourceId lead. The sort is stable, so each group keeps
            // its original order.
            PaymentSources.AddRange(_paymentSourceResponse.SourcesWithDepositSource.PaymentSources.Where(s => s.PaymentSourceAccountStatus == PaymentSourceAccountStatus.Active).OrderByDescending(s => s.PaymentSourceType == PaymentSourceType.Wallet && s.PaymentSourceId != PaymentSourceIdConstants.BofaSourceId));
            // This is null when no source is active.
            SelectedPaymentSource = PaymentSources.FirstOrDefault();

                // Replacing SendData discards any Amount set earlier. PullFromSource maps to
                // BankAccount and every other direction maps to Wallet.
                SendData = new PaymentProcessedDataDto()
                {
                    PaymentSourceType = paymentDirection == PaymentDirection.PullFromSource ? PaymentSourceType.BankAccount : PaymentSourceType.Wallet,
                    PaymentDirection = paymentDirection,
                    PaymentType = PaymentTypeEnum.OneTime,
                    PaymentRequest = new PaymentRequestInfo()
                    {
                        Amount = null,
                        Note = "",
                        ToFullName = RecipientFullName
                    }
                };

                // Each match is the first word character after a boundary, so "jane doe" gives
                // "JD" and "mary-ann lee" gives "MAL". A null name throws here.
                var initials = Regex.Matches(RecipientFullName, @"\b[\w]");
                Initials = string.Concat(initials).ToUpper();
        }
    }
}
