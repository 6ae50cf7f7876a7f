/*
 * Declares the funding-source list result, the funding-source payload, an admin subclass with
 * uniqueness and micro-deposit flags, and a subclass carrying AV account fields. The payload
 * compares itself with an external FundingSourceResponse, and SetTierDependentProperties
 * recomputes three flags from its own state and a tier number, which ToString then reads for its
 * label.
 */
using System.Collections.Generic;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetFundingSourcesResult : ApiRequestResult<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError> {
	}

	public class GetMoneyTransferFundingSourceForAdminResponse : GetMoneyTransferFundingSourceResponse {
		public bool IsFingerPrintUnique { get; set; }
		public bool IsMicroDepositVerified { get; set; }
	}

	public class GetMoneyTransferFundingSourceResponse {
		public int Id { get; set; }
		public int MoneyTransferCustomerId { get; set; }
		public string ExternalId { get; set; }
		public string Name { get; set; }
		public string BankName { get; set; }
		public bool Removed { get; set; }
		public bool RemovedFromThirdPartySystem { get; set; }
		public bool DefaultDestination { get; set; }
		public MoneyTransferBankAccountType? Type { get; set; }
		public MoneyTransferFundingSourceStatus? Status { get; set; }
		public MoneyTransferMicroDepositStatus? MicroDepositStatus { get; set; }
		public MoneyTransferAVStatus? AVStatus { get; set; }
		public int? MicroDepositVerifyAttempts { get; set; }
		public string AccountHolderName { get; set; }
		public string FingerPrint { get; set; }
		public bool NeedsLinkUpdate { get; set; }
		public bool HasExpressPay { get; set; }
		public bool PromptPlaidUpgrade { get; set; }
		public int? UpgradeFundingSourceId { get; set; }
		public int? UpgradedByFundingSourceId { get; set; }
		public System.DateTimeOffset CreatedWhen { get; set; }

		/// <summary>
		/// True only when ExternalId is non-empty and Status is non-null.
		/// </summary>
		public bool IsComplete() {
			if (string.IsNullOrEmpty(this.ExternalId)) {
				return false;
			} else {
				return this.Status != null;
			}
		}

		/// <summary>
		/// All seven comparisons must hold; the enum fields are compared after converting the
		/// external strings with ToEnum, and the argument is dereferenced, so it must not be null.
		/// </summary>
		public bool IsEqual(FundingSourceResponse externalFundingSource) {
			return
				ExternalId == externalFundingSource.Id
				&& Name == externalFundingSource.Name
				&& BankName == externalFundingSource.BankName
				&& Removed == externalFundingSource.Removed
				&& RemovedFromThirdPartySystem == externalFundingSource.Removed
				&& Type == externalFundingSource.BankAccountType.ToEnum<MoneyTransferBankAccountType>()
				&& Status == externalFundingSource.Status.ToEnum<MoneyTransferFundingSourceStatus>();
		}

		/// <summary>
		/// Overwrites all three flags, and each ends up false unless tier is 2 and the source is
		/// not removed. Order matters: HasExpressPay reads NeedsLinkUpdate after it has been
		/// recomputed. Example at tier 2, not removed, Status Verified, AVStatus
		/// AutomaticallyVerified, NeedsLinkUpdate false: PromptPlaidUpgrade is false because
		/// AVStatus is neither null nor PendingManualVerification, and HasExpressPay is true.
		/// </summary>
		public void SetTierDependentProperties(int tier) {
			this.NeedsLinkUpdate = this.Removed == false && this.NeedsLinkUpdate == true && tier == 2;
			// PromptPlaidUpgrade also needs a non-empty ExternalId.
			this.PromptPlaidUpgrade = this.Removed == false && this.Status == MoneyTransferFundingSourceStatus.Verified && (this.AVStatus.HasValue == false || this.AVStatus.Value == MoneyTransferAVStatus.PendingManualVerification) && string.IsNullOrEmpty(this.ExternalId) == false && tier == 2;
			this.HasExpressPay = this.NeedsLinkUpdate == false && this.Removed == false && this.Status == MoneyTransferFundingSourceStatus.Verified && this.AVStatus.HasValue && this.AVStatus.Value == MoneyTransferAVStatus.AutomaticallyVerified && tier == 2;
		}

		/// <summary>
		/// Appends the suffix only when HasExpressPay is set, so SetTierDependentProperties must
		/// run first for the label to reflect the tier.
		/// </summary>
		public override string ToString() {
			if (this.HasExpressPay) {
				return $"{this.Name} (express pay)";
			} else {
				return this.Name;
			}
		}
	}

	public class GetMoneyTransferFundingSourceWithAVResponse : GetMoneyTransferFundingSourceResponse {
		public string AVAccountId { get; set; }
		public string AVAccessToken { get; set; }
		public string AVItemId { get; set; }
	}
}
