/*
 * Holds the state of the page for paying a negative balance: the negative amount, the chosen
 * funding source, the typed amount text with its amount, fee and total, a payment-total response
 * and a money transfer manager. Each property goes through the base SetProperty, and no member
 * here computes one value from another. Keeping Amount, Fee and TotalAmount consistent with
 * AmountString is therefore left to callers.
 */
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class PayNegativeBalancePageViewModel : BasePageViewModel
    {
        #region PrivateMembers
        private decimal _amountNegative;
        /// <summary>
        /// Starts null, and there is no default funding source.
        /// </summary>
        private int? _selectedFundingSourceId;
        private string _amountString = string.Empty;
        /// <summary>
        /// Amount, Fee and TotalAmount are nullable and start null, which keeps "not yet known"
        /// apart from a real zero.
        /// </summary>
        private decimal? _amount;
        private decimal? _fee;
        private decimal? _totalAmount;
        private GetPaymentTotalResponse _paymentTotal = new GetPaymentTotalResponse();
        /// <summary>
        /// Each page instance creates its own manager and payment-total response, so neither is
        /// null on first read.
        /// </summary>
        private MoneyTransferManager _mtManager = new MoneyTransferManager();
        #endregion

        #region Ctors / Init
        public PayNegativeBalancePageViewModel()
        {
        }
        #endregion

        #region Properties
        public decimal AmountNegative
        {
            get => _amountNegative;
            set => SetProperty(ref _amountNegative, value);
        }

        public int? SelectedFundingSourceId
        {
            get => _selectedFundingSourceId;
            set => SetProperty(ref _selectedFundingSourceId, value);
        }

        public string AmountString
        {
            get => _amountString;
            set => SetProperty(ref _amountString, value);
        }

        public decimal? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public decimal? Fee
        {
            get => _fee;
            set => SetProperty(ref _fee, value);
        }

        public decimal? TotalAmount
        {
            get => _totalAmount;
            set => SetProperty(ref _totalAmount, value);
        }

        public GetPaymentTotalResponse PaymentTotal
        {
            get => _paymentTotal;
            set => SetProperty(ref _paymentTotal, value);
        }

        public MoneyTransferManager MtManager
        {
            get => _mtManager;
            set => SetProperty(ref _mtManager, value);
        }
        #endregion
    }
}
