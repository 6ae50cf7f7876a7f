/*
 * Admin data models. An approval case groups users and has an audit log and a match-type code that
 * is turned into a display label. Other types hold per-user account and payment status, store
 * subscription counts, call totals, add-on minute purchases and the inputs for unmatching a case.
 * Only the computed properties and GetCaseMatchDescription contain logic; the rest are plain
 * property bags.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.Models.Admin
{
  public class AccountablePaymentsApprovalCase
  {
    public int ItemID
    {
      get;set;
    }
    /// <summary>
    /// UsersInCase and AuditLog start as empty lists, so callers can add to them without a null
    /// check unless a caller assigns null.
    /// </summary>
    public List<AccountablePaymentsUser> UsersInCase { get; set; } = new List<AccountablePaymentsUser>();
    public bool Deleted { get; set; }
    public int? CreatedByUserID { get; set; }
    public string? CreatedByUserName { get; set; }
    public DateTime? CreatedDateTime
    {
      get; set;
    }
    /// <summary>
    /// Codes are read by GetCaseMatchDescription, where null means a manual match with no creator.
    /// </summary>
    public int? CaseMatchType { get; set; }
    /// <summary>
    /// Maps the code to a label: null gives "Manual(NA)", 1 gives "Auto(Invite)", 2 gives
    /// "Auto(Program)", 4 gives "Auto(Email)", 5 gives "Auto(Info)", and any other value gives
    /// "Unknown Match Type".
    /// </summary>
    public string GetCaseMatchDescription()
    {
      if (CaseMatchType is null)
        return "Manual(NA)";
      if (CaseMatchType is 1)
        return "Auto(Invite)";
      if (CaseMatchType is 2)
        return "Auto(Program)";
      // For code 3 with CreatedByUserID 7 and CreatedByUserName "Ann", the "$" is replaced to give
      // "Manual(Ann)". A null CreatedByUserID gives "Manual(NA)" whatever the name is. A null name
      // with an ID set gives "Manual()", because Replace treats null as empty.
      if (CaseMatchType is 3)
        return CreatedByUserID is null ? "Manual(NA)" : "Manual($)".Replace("$", CreatedByUserName);
      if (CaseMatchType is 4)
        return "Auto(Email)";
      if (CaseMatchType is 5)
        return "Auto(Info)";
      return "Unknown Match Type";
    }
    public List<AccountablePaymentsApprovalAuditLogItem> AuditLog { get; set; } = new List<AccountablePaymentsApprovalAuditLogItem>();
  }
  public class AccountablePaymentsUser
  {
    public int UserID { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    /// <summary>
    /// Null parts concatenate as empty strings, so a user with no first or last name gets a single
    /// space.
    /// </summary>
    public string FullName { get => FirstName + " " + LastName; }
    public string? Email { get; set; }
    public DateTime Created { get; set; }
    public int? CaseID { get; set; }
    public string? CasePartyNameFirst { get; set; }
    public string? CasePartyNameLast { get; set; }
    public string? OldestChildFirstName { get; set; }
    public DateTime? OldestChildBirthDate { get; set; }
    /// <summary>
    /// Formats a date such as 5 March 2012 as "3/5/2012", with the "/" taken from the current
    /// culture's date separator. Gives an empty string when there is no date.
    /// </summary>
    public string OldestChildBirthDateString => OldestChildBirthDate.HasValue ? OldestChildBirthDate.Value.ToString("M/d/yyyy") : "";
    public bool MfaSmsEnabled { get; set; }
    public MoneyTransferCustomerVerificationStatus InternalStatus { get; set; }
    public MoneyTransferCustomerStatus ExternalStatus { get; set; }
    public DateTimeOffset DwollaAccountCreated { get; set; }
  }
  public class AppleStats
  {
    public int Tier1Count { get; set; }
    public int Tier2Count { get; set; }
    /// <summary>
    /// Derived on each read, for example 3 tier-one plus 4 tier-two gives 7.
    /// </summary>
    public int TotalCount { get => Tier1Count + Tier2Count; }
  }
  public class BraintreeStats
  {
    public int BraintreeSubscriptionCount { get; set; }
    public int MonthSubscriptionCount { get; set; }
    public int YearSubscriptionCount { get; set; }
    public int InTrialCount { get; set; }
  }

  public class CallAddonMinsHistoryItem
  {
    public DateTime Ordered { get; set; }
    public string? TransactionID { get; set; }
    public int AddonMinsPurchased { get; set; }
    public decimal PurchasedMinsPrice { get; set; }
    public string? ProductID { get; set; }
    public bool IsBraintree { get; set; }
    public bool IsApple { get; set; }
  }
  public class CallStats
  {
    public int CallCountTotal { get; set; }
    public int CallDurationTotal { get; set; }
    public double CallDurationAvg { get; set; }
    public int CallCountTotalLast30Days { get; set; }
    public int CallDurationTotalLast30Days { get; set; }
    public double CallDurationAvgLast30Days { get; set; }
  }
  public class CaseUnmatchProcInfo
  {
    public int CaseID { get; set; }
    public string? ReportBlobGuid { get; set; }
    public int UnmatchedByUserID { get; set; }
    public string? UnmatchedByUserIPAddress { get; set; }
  }
}
