/*
 * Gathers money-transfer data: the user's and co-parent's names and initials, the customer record,
 * default and most recent funding sources, transfers, wallet transfers, requests, scheduled
 * payments, terms-of-service data and status flags.
 */
using System.Collections.Generic;

using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Models.MoneyTransfer
{
    public class MoneyTransferModel
    {
        public string UserName { get; set; }
        public string UserInitials { get; set; }

        public GetMoneyTransferCustomerResponse Customer { get; set; }
        public GetMoneyTransferFundingSourceResponse DefaultFundingSource { get; set; }
        public GetMoneyTransferFundingSourceResponse MostRecentFundingSource { get; set; }

        public GetCoparentAccountStateResponse Coparent { get; set; }

        /// <summary>
        /// Lists start empty rather than null, so callers can add to them or loop over them without
        /// null checks.
        /// </summary>
        public List<GetMoneyTransferResponse> Transfers { get; set; } = new List<GetMoneyTransferResponse>();
        public List<GetMoneyTransferResponse> WalletTransfers { get; set; } = new List<GetMoneyTransferResponse>();
        public List<GetMoneyTransferRequestResponse> Requests { get; set; } = new List<GetMoneyTransferRequestResponse>();
        public List<GetMoneyTransferScheduledPaymentResponse> ScheduledPayments { get; set; } = new List<GetMoneyTransferScheduledPaymentResponse>();
        public List<GetMoneyTransferFundingSourceResponse> FundingSources { get; set; } = new List<GetMoneyTransferFundingSourceResponse>();

        /// <summary>
        /// Kept apart from FundingSources, and nothing here fills one from the other, so each must
        /// be set on its own.
        /// </summary>
        public List<GetMoneyTransferFundingSourceResponse> ValidFundingSources { get; set; } = new List<GetMoneyTransferFundingSourceResponse>();

        public ALRITRA.Core.Models.TermsOfService.TermsOfService DwollaTos { get; set; }
        public string CoparentName { get; set; }
        public string CoparentInitials { get; set; }
        /// <summary>
        /// These flags start as false until a caller sets them.
        /// </summary>
        public bool DefaultFundingSourceError { get; set; } = false;
        public bool MfaEnabled { get; set; } = false;
        public bool DwollaTosAccepted { get; set; } = false;
    }
}
