using System;

namespace ALRITRA.Core.Models.Calendar
{
  /// <summary>
  /// Audit record of one action on a calendar entry. What TargetAID and TargetBID mean depends on
  /// the ActionID, and either may be null.
  /// </summary>
  public class CalendarEntryEventLog
  {
    ///<summary>
    /// Unique ID of this event log.
    ///</summary>
    public int ItemID { get; set; }
    ///<summary>
    /// Unique ID of the entry associated with this calendar event.
    ///</summary>
    public int CalendarEntryID { get; set; }
    ///<summary>
    /// UserID of the person that took the action.
    ///</summary>
    public int UserID { get; set; }
    ///<summary>
    /// The related case of the calendar entry.
    ///</summary>
    public int CaseID { get; set; }
    ///<summary>
    /// Unique ID that is associated with the action that was taken.
    ///</summary>
    public int ActionID { get; set; }
    ///<summary>
    /// Actual date and time of the action that was taken.
    ///</summary>
    public DateTime EntryDate { get; set; }
    ///<summary>
    /// If guest is added:
    /// Target A user will be the guest.
    /// Target B user will be the person that added the guest.
    ///</summary>
    public int? TargetAID { get; set; }
    ///<summary>
    /// If the source user made changes to an existing entry:
    /// Target A user will be the same person that created it.
    /// Target B user will be the person that made changes.
    ///</summary>
    public int? TargetBID { get; set; }
  }
}
