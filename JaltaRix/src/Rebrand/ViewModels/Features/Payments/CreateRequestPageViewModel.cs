/*
 * Holds the form state for a money request: the amount as typed text and as a nullable number, the
 * chosen funding source id, initials and whether the page was opened from bank accounts. Each
 * property notifies through SetProperty.
 */
using JaltaRix.Managers.MoneyTransfer;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class CreateRequestPageViewModel : BasePageViewModel
    {
        public CreateRequestPageViewModel()
        {
        }

        #region Properties

        MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        public MoneyTransferManager MoneyTransferManager
        {
            get => _moneyTransferManager;
            set => SetProperty(ref _moneyTransferManager, value);
        }

        /// <summary>
        /// Stays null until a caller assigns a funding source id.
        /// </summary>
        int? _selectedFundingSourceId;
        public int? SelectedFundingSourceId
        {
            get => _selectedFundingSourceId;
            set => SetProperty(ref _selectedFundingSourceId, value);
        }

        /// <summary>
        /// AmountString and Amount are stored independently; setting one does not change the other.
        /// </summary>
        string _amountString = string.Empty;
        public string AmountString
        {
            get => _amountString;
            set => SetProperty(ref _amountString, value);
        }

        bool _fromBankAccounts;
        public bool FromBankAccounts
        {
            get => _fromBankAccounts;
            set => SetProperty(ref _fromBankAccounts, value);
        }

        decimal? _amount;
        public decimal? Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        string _initials;
        public string Initials
        {
            get => _initials;
            set => SetProperty(ref _initials, value);
        }
        #endregion

    }
}
