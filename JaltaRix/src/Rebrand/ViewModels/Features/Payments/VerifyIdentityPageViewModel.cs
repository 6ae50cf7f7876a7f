/*
 * Holds the identity verification page's state: a money transfer manager, the customer document
 * response, a retry flag, a selected country code and a page-setup flag.
 */
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.Calling;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public class VerifyIdentityPageViewModel : BasePageViewModel
    {
        #region PrivateMembers
        private MoneyTransferManager _moneyTransferManager = new MoneyTransferManager();
        private GetMoneyTransferCustomerDocumentResponse _document = new GetMoneyTransferCustomerDocumentResponse();
        private bool _isRetryState;
        /// <summary>
        /// Document and SelectedCountryCode start as new empty objects, so neither is null on first
        /// read.
        /// </summary>
        private CountryCode _selectedCountryCode = new CountryCode();
        #endregion

        #region Ctors / Init
        public VerifyIdentityPageViewModel()
        {
        }
        #endregion
        #region Properties
        public MoneyTransferManager MoneyTransferManager
        {
            get => _moneyTransferManager;
            set => SetProperty(ref _moneyTransferManager, value);
        }

        /// <summary>
        /// A plain auto-property, unlike the properties around it, so setting it does not go
        /// through SetProperty.
        /// </summary>
        public bool IsPageSetup { get; set; }

        public bool IsRetryState
        {
            get => _isRetryState;
            set => SetProperty(ref _isRetryState, value);
        }

        public GetMoneyTransferCustomerDocumentResponse Document
        {
            get => _document;
            set => SetProperty(ref _document, value);
        }

        public CountryCode SelectedCountryCode
        {
            get => _selectedCountryCode;
            set => SetProperty(ref _selectedCountryCode, value);
        }
        #endregion
    }
}
