/*
 * Holds the state of the verification status page: a money transfer manager, the list of funding
 * sources, the funding source picked for removal, and flags for refreshed funding sources, MFA, an
 * empty list and skipping the welcome step. Every property is a plain holder routed through the
 * base SetProperty. Nothing here loads data or derives one flag from another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Resx;
using JaltaRix.Models.Attachments;
using System.Net.Http;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class VerificationStatusPageViewModel : BaseViewModel
    {
        #region PrivateMembers
        private MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        /// <summary>
        /// Starts as an empty response object rather than null, so reading its members before a
        /// source is picked does not fail on a null reference.
        /// </summary>
        private GetMoneyTransferFundingSourceResponse _fundingSourceToRemove = new GetMoneyTransferFundingSourceResponse();
        private bool _updatedFundingSources;
        /// <summary>
        /// Holds the Task itself, not its result, and starts null. Readers must check for null and
        /// await it to get the bool.
        /// </summary>
        private Task<bool> _updatedMfaStatus;
        private bool _mfaEnabled;
        private bool _emptyState;
        private bool _skipWelcomeStep;
        /// <summary>
        /// Starts empty. EmptyState is a separate flag and is not updated when this list changes.
        /// </summary>
        private List<GetMoneyTransferFundingSourceResponse> _fundingSourcesList = new List<GetMoneyTransferFundingSourceResponse>();
        #endregion

        #region Ctors / Init
        public VerificationStatusPageViewModel()
        {
        }
        #endregion

        #region Properties
        public MoneyTransferManager MoneyTransferManager
        {
            get => _moneyTransferManager;
            set => SetProperty(ref _moneyTransferManager, value);
        }

        public GetMoneyTransferFundingSourceResponse FundingSourceToRemove
        {
            get => _fundingSourceToRemove;
            set => SetProperty(ref _fundingSourceToRemove, value);
        }

        public bool UpdatedFundingSources
        {
            get => _updatedFundingSources;
            set => SetProperty(ref _updatedFundingSources, value);
        }

        public Task<bool> UpdatedMfaStatus
        {
            get => _updatedMfaStatus;
            set => SetProperty(ref _updatedMfaStatus, value);
        }

        public bool MfaEnabled
        {
            get => _mfaEnabled;
            set => SetProperty(ref _mfaEnabled, value);
        }

        public bool EmptyState
        {
            get => _emptyState;
            set => SetProperty(ref _emptyState, value);
        }

        public bool SkipWelcomeStep
        {
            get => _skipWelcomeStep;
            set => SetProperty(ref _skipWelcomeStep, value);
        }

        public List<GetMoneyTransferFundingSourceResponse> FundingSourcesList
        {
            get => _fundingSourcesList;
            set => SetProperty(ref _fundingSourcesList, value);
        }
        #endregion

    }
}
