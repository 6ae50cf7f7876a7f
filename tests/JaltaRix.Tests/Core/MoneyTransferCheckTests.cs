/*
 * Tests the IsComplete and IsEqual checks that set locally stored money-transfer records against
 * the payment provider's responses. The records are a transfer, an out-of-bound transfer, a
 * funding source, a customer and a hard delete request. IsComplete asks for both an ExternalId and
 * a status. IsEqual compares status text, names and failure codes. The last funding source test
 * covers the tier-dependent flags.
 */
using ALRITRA.Core.DTO.Dwolla.Response;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;
using Xunit;

namespace JaltaRix.Tests.Core
{
    public class MoneyTransferCheckTests
    {
        /// <summary>
        /// A verified checking account with external id fs-1; only its automatic-verification
        /// status and its link flag vary between cases.
        /// </summary>
        static GetMoneyTransferFundingSourceResponse Bank(MoneyTransferAVStatus? av, bool needsLinkUpdate = false) =>
            new GetMoneyTransferFundingSourceResponse
            {
                ExternalId = "fs-1", Name = "Checking", BankName = "First Bank", Type = MoneyTransferBankAccountType.Checking,
                Status = MoneyTransferFundingSourceStatus.Verified, AVStatus = av, NeedsLinkUpdate = needsLinkUpdate,
            };

        [Fact]
        public void Transfer_IsCompleteAndMatchesProviderStatus()
        {
            var local = new GetMoneyTransferResponse { ExternalId = "tr-1", Status = MoneyTransferStatus.Processed };

            Assert.True(local.IsComplete());
            // An empty provider failure code counts as none, so it matches the local record, which
            // has no failure code.
            Assert.True(local.IsEqual(new TransferResponse { Id = "tr-1", Status = "processed" }, failureCode: ""));
            Assert.False(local.IsEqual(new TransferResponse { Status = "failed" }, null));
            // The status is the same, but the provider gives a failure code the local record
            // lacks, so they differ.
            Assert.False(local.IsEqual(new TransferResponse { Status = "processed" }, "R01"));
            // A transfer missing either its Status or its ExternalId is incomplete.
            Assert.False(new GetMoneyTransferResponse { ExternalId = "tr-1" }.IsComplete());
            Assert.False(new GetMoneyTransferResponse { Status = MoneyTransferStatus.Pending }.IsComplete());

            var outOfBound = new GetMoneyTransferOutOfBoundResponse { Status = MoneyTransferStatus.Failed, FailureCode = "R01" };
            // The out-of-bound record matches when both its status and its failure code agree with
            // the provider.
            Assert.True(outOfBound.IsEqual(new TransferResponse { Status = "failed" }, "R01"));
        }

        [Fact]
        public void FundingSource_IsEqualComparesProviderFields_RemovedFlagsMustAgree()
        {
            var external = new FundingSourceResponse { Id = "fs-1", Name = "Checking", BankName = "First Bank", Status = "verified", BankAccountType = "checking" };
            var local = Bank(MoneyTransferAVStatus.AutomaticallyVerified);

            Assert.True(local.IsComplete());
            // Name, bank name, status text and account type all line up with the provider's
            // fields; changing the bank name alone breaks the match.
            Assert.True(local.IsEqual(external));
            external.BankName = "Other Bank";
            Assert.False(local.IsEqual(external));

            external.BankName = "First Bank";
            external.Removed = true;
            local.Removed = true;
            // The provider reports the source as removed. The local Removed flag alone does not
            // match that; RemovedFromThirdPartySystem must be set as well.
            Assert.False(local.IsEqual(external));
            local.RemovedFromThirdPartySystem = true;
            Assert.True(local.IsEqual(external));
        }

        [Fact]
        public void SetTierDependentProperties_ExpressPayAndUpgradePromptOnlyOnTier2()
        {
            // On tier 2 with automatic verification the source gets express pay and no upgrade
            // prompt, and ToString adds the express pay note.
            var auto = Bank(MoneyTransferAVStatus.AutomaticallyVerified);
            auto.SetTierDependentProperties(2);
            Assert.Equal((true, false), (auto.HasExpressPay, auto.PromptPlaidUpgrade));
            Assert.Equal("Checking (express pay)", auto.ToString());

            // With no verification status the source gets no express pay, and the upgrade prompt
            // is shown instead.
            var manual = Bank(null);
            manual.SetTierDependentProperties(2);
            Assert.Equal((false, true), (manual.HasExpressPay, manual.PromptPlaidUpgrade));

            var linkBroken = Bank(MoneyTransferAVStatus.AutomaticallyVerified, needsLinkUpdate: true);
            linkBroken.SetTierDependentProperties(2);
            // On tier 2 a broken link keeps NeedsLinkUpdate set without taking express pay away.
            Assert.Equal((true, false), (linkBroken.NeedsLinkUpdate, linkBroken.HasExpressPay));

            // Calling again with tier 1 overwrites the earlier results. Every flag,
            // NeedsLinkUpdate included, is cleared, and ToString gives the bare name.
            linkBroken.SetTierDependentProperties(1);
            Assert.Equal((false, false, false), (linkBroken.NeedsLinkUpdate, linkBroken.HasExpressPay, linkBroken.PromptPlaidUpgrade));
            Assert.Equal("Checking", linkBroken.ToString());
        }

        [Fact]
        public void CustomerAndHardDelete_NeedExternalIdAndStatus()
        {
            var customer = new GetMoneyTransferCustomerResponse { ExternalId = "cu-1", Status = MoneyTransferCustomerStatus.Verified };
            Assert.True(customer.IsComplete());
            // A customer matches on Id and status, so another Id makes it differ; an empty
            // ExternalId counts as missing, just like null.
            Assert.True(customer.IsEqual(new GetCustomerResponse { Id = "cu-1", Status = "verified" }));
            Assert.False(customer.IsEqual(new GetCustomerResponse { Id = "cu-2", Status = "verified" }));
            Assert.False(new GetMoneyTransferCustomerResponse { ExternalId = "", Status = MoneyTransferCustomerStatus.Verified }.IsComplete());

            // A hard delete request is complete only when it has a Status as well as its
            // ExternalId.
            Assert.True(new HardDeleteFundingSourceRequest { ExternalId = "fs-1", Status = MoneyTransferFundingSourceStatus.Invalid }.IsComplete());
            Assert.False(new HardDeleteFundingSourceRequest { ExternalId = "fs-1" }.IsComplete());
        }
    }
}
