/*
 * Picks one of seven funding source cells for each row, with each template built once per selector
 * and reused for every row. The checks run in a fixed order and the first match wins, so a source
 * pending removal shows as such whatever its status, and the micro-deposit state is read only when
 * the status is set but not Verified.
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Pages.Templates.MoneyTransfer.FundingSourceCells;
using Xamarin.Forms;

namespace JaltaRix.Classes.TemplateSelectors
{
    /// <summary>
    /// Chooses the funding source cell of the funding sources list by the source's state, by the
    /// same rules as the Rebrand BankAccountTemplateSelector: pending removal first, then verified
    /// (default or not), then the micro-deposit state of an unverified source.
    /// </summary>
    public class FundingSourceTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate DefaultSource = new DataTemplate(typeof(DefaultFundingSource));
        private readonly DataTemplate VerifiedSource = new DataTemplate(typeof(VerifiedFundingSource));
        private readonly DataTemplate UnverifiedSource = new DataTemplate(typeof(UnverifiedFundingSource));
        private readonly DataTemplate DepositUnverified = new DataTemplate(typeof(DepositUnverifiedFundingSource));
        private readonly DataTemplate DepositVerify = new DataTemplate(typeof(DepositVerifyFundingSource));
        private readonly DataTemplate DepositFailed = new DataTemplate(typeof(DepositFailedFundingSource));
        private readonly DataTemplate PendingRemoval = new DataTemplate(typeof(PendingRemovalFundingSource));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var fundingSource = (GetMoneyTransferFundingSourceResponse)item;
                // A removed source whose removal has reached the third-party system is not caught
                // here; its status picks its cell like any other source.
                if (fundingSource.Removed && !fundingSource.RemovedFromThirdPartySystem)
                {
                    return PendingRemoval;
                }

                // No status counts as verified and DefaultDestination is not read, so a default
                // source without a status shows the plain verified cell.
                if (fundingSource.Status == null)
                {
                    return VerifiedSource;
                }

                if (fundingSource.Status == MoneyTransferFundingSourceStatus.Verified)
                {
                    return fundingSource.DefaultDestination ? DefaultSource : VerifiedSource;
                }

                switch (fundingSource.MicroDepositStatus)
                {
                    case MoneyTransferMicroDepositStatus.Unverified:
                        return DepositUnverified;
                    case MoneyTransferMicroDepositStatus.Verify:
                        return DepositVerify;
                    case MoneyTransferMicroDepositStatus.Failed:
                        return DepositFailed;
                    // Any other micro-deposit state gives the plain unverified cell.
                    default:
                        return UnverifiedSource;
                }
            }
            catch (Exception e)
            {
                // The cast fails for a row item of another type, and a null item fails at the
                // Removed check; either way the error is reported and no template is returned.
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
