using System;

namespace ALRITRA.Core.Models.Admin
{
  /// <summary>
  /// One step in the audit trail of a payment approval case: what was done, by whom, when.
  /// </summary>
  public class AccountablePaymentsApprovalAuditLogItem
  {
    public int? ByUserID { get; set; }
    public string? ByUserName { get; set; }
    public string? Action { get; set; }
    public DateTime LoggedDateTime { get; set; }
  }
}
