/*
 * Holds the bank accounts page state: the funding sources listed, the one picked for removal, and
 * flags for the empty state, arrival from the payments page and a refreshed list. Each property
 * notifies through SetProperty, and each instance creates its own MoneyTransferManager unless
 * another is assigned.
 */
using System.Collections.Generic;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class BankAccountsPageViewModel : BaseViewModel
    {
        public BankAccountsPageViewModel()
        {
        }

        #region Properties

        MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        public MoneyTransferManager MoneyTransferManager 
        { 
            get => _moneyTransferManager; 
            set => SetProperty(ref _moneyTransferManager, value);
        }

        bool _emptyState;
        public bool EmptyState 
        { 
            get => _emptyState;
            set => SetProperty(ref _emptyState, value);
        }

        bool _fromPaymentsPage;
        public bool FromPaymentsPage 
        { 
            get => _fromPaymentsPage;
            set => SetProperty(ref _fromPaymentsPage, value);
        }

        /// <summary>
        /// Starts as an empty response rather than null, so reading it before a selection gives
        /// default values instead of throwing.
        /// </summary>
        GetMoneyTransferFundingSourceResponse _fundingSourceToRemove = new GetMoneyTransferFundingSourceResponse();
        public GetMoneyTransferFundingSourceResponse FundingSourceToRemove 
        { 
            get => _fundingSourceToRemove;
            set => SetProperty(ref _fundingSourceToRemove, value);
        }

        /// <summary>
        /// Replacing the list notifies; adding or removing items in place does not.
        /// </summary>
        List<GetMoneyTransferFundingSourceResponse> _fundingSourcesList = new List<GetMoneyTransferFundingSourceResponse>();
        public List<GetMoneyTransferFundingSourceResponse> FundingSourcesList 
        { 
            get => _fundingSourcesList;
            set => SetProperty(ref _fundingSourcesList, value);
        }

        bool _updatedFundingSources;
        public bool UpdatedFundingSources
        {
            get => _updatedFundingSources;
            set => SetProperty(ref _updatedFundingSources, value);
        }
        #endregion
       
    }
}
