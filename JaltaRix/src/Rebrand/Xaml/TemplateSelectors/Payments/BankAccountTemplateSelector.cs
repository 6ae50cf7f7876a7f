/*
 * Chooses the cell template for a money-transfer funding source in a bank account list. It checks
 * removal state first, then verification status, then micro-deposit state, and the first match
 * wins. Templates are built in the constructor but remain settable properties. Any exception is
 * reported and yields a null template.
 */
using System;
using JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells;
using JaltaRix.Rebrand.Xaml.Templates.Features.Payments;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors.Payments
{
    public class BankAccountTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultSource { get; set; }
        public DataTemplate VerifiedSource { get; set; }
        public DataTemplate UnverifiedSource { get; set; }
        public DataTemplate DepositUnverified { get; set; }
        public DataTemplate DepositVerify { get; set; }
        public DataTemplate DepositFailed { get; set; }
        public DataTemplate PendingRemoval { get; set; }

        public BankAccountTemplateSelector()
        {
            DefaultSource = new DataTemplate(typeof(DefaultBankAccount));
            VerifiedSource = new DataTemplate(typeof(VerifiedBankAccount));
            UnverifiedSource = new DataTemplate(typeof(UnverifiedFundingSource));
            DepositUnverified = new DataTemplate(typeof(DepositUnverifiedBankAccount));
            DepositVerify = new DataTemplate(typeof(DepositVerifyBankAccount));
            DepositFailed = new DataTemplate(typeof(VerificationFailedAccount));
            PendingRemoval = new DataTemplate(typeof(PendingRemovalBankAccount));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var fundingSource = item as GetMoneyTransferFundingSourceResponse;
                // An account removed locally but still present in the third-party system shows as
                // pending removal, ahead of every status check; once it is removed there too, it
                // falls through to the status checks.
                if (fundingSource.Removed && !fundingSource.RemovedFromThirdPartySystem)
                {
                    return PendingRemoval;
                }

                // A null status skips to the end and gets VerifiedSource, never DefaultSource.
                if (fundingSource.Status != null)
                {
                    if (fundingSource.Status == MoneyTransferFundingSourceStatus.Verified)
                    {
                        // For example, Verified with DefaultDestination false gives
                        // VerifiedSource.
                        return fundingSource.DefaultDestination ? DefaultSource : VerifiedSource;
                    }
                    // When the status is not Verified, the micro-deposit state picks the cell, and
                    // a null state or a value not listed in the switch falls to UnverifiedSource.
                    if (fundingSource.MicroDepositStatus != null)
                    {
                        switch (fundingSource.MicroDepositStatus.Value)
                        {
                            case MoneyTransferMicroDepositStatus.Unverified:
                                return DepositUnverified;
                            case MoneyTransferMicroDepositStatus.Verify:
                                return DepositVerify;
                            case MoneyTransferMicroDepositStatus.Failed:
                                return DepositFailed;
                            case MoneyTransferMicroDepositStatus.NotApplicable:
                                return UnverifiedSource;
                        }
                    }
                    return UnverifiedSource;
                }

                return VerifiedSource;
            }
            catch (Exception e)
            {
                // An item that is not a funding source leaves fundingSource null, so the property
                // read throws and control ends here.
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
