using System;

namespace ALRITRA.Core.Models.Calendar
{
  /// <summary>
  /// Snapshot of a calendar entry saved each time it changes. HistoryCreatedWhen orders the
  /// snapshots, and CreatedWhen stays the original creation time.
  /// </summary>
  public class CalendarEntryHistory
  {
    /// <summary>
    /// Unique auto increment Id for this particular entry.
    /// </summary>
    public int ItemID { get; set; }
    /// <summary>
    /// Item id of the calendar entry this calendar history belongs.
    /// </summary>
    public int CalendarEntryID { get; set; }
    /// <summary>
    /// The Case in which this calendar entry was created from.
    /// </summary>
    public int CaseID { get; set; }
    /// <summary>
    /// Unique Relativity user Id for the calendar entry owner.
    /// </summary>
    public int OwnerID { get; set; }
    /// <summary>
    /// Subject of the calendar entry
    /// </summary>
    public string? Subject { get; set; }
    /// <summary>
    /// Main body text for that calendar entry.
    /// </summary>
    public string? Notes { get; set; }
    /// <summary>
    /// Date and time in local timezone indicating start of the calendar entry.
    /// </summary>
    public DateTime StartTime { get; set; }
    /// <summary>
    /// Date and time in local timezone indicating end of the calendar entry.
    /// </summary>
    public DateTime EndTime { get; set; }
    /// <summary>
    /// Calendar entry creation date time
    /// </summary>
    public DateTime CreatedWhen { get; set; }
    /// <summary>
    /// Date and time of this log entry.
    /// </summary>
    public DateTime HistoryCreatedWhen { get; set; }
    /// <summary>
    /// Definition of the recurrence of this calendar entry as a sort of standard recurrence rule (RRULE)
    /// </summary>
    public string? RRule { get; set; }
    /// <summary>
    /// Date and time of the beginning, from which to calculate occurrences.
    /// </summary>
    public DateTime? DTStart { get; set; }
    /// <summary>
    /// Upper date limit for the occurrences to be included.
    /// </summary>
    public DateTime? Until { get; set; }
    /// <summary>
    /// Indicates whether this is a recurring calendar entry.
    /// </summary>
    public bool IsRecurring { get; set; }
    /// <summary>
    /// Current timezone in its database identifier (e.g. America/New_York) to assign start and end times.
    /// </summary>
    public string? CreatedInTimeZone { get; set; }
    /// <summary>
    /// Indicates to the application that this calendar entry should last the entire day.
    /// </summary>
    public bool IsAllDay { get; set; }
    /// <summary>
    /// Indicates to the application that this occurrence was removed via splitting or updating all future.
    /// </summary>
    public string? EXDate { get; set; }
    /// <summary>
    /// Represents the contents of EXDate as an object.
    /// </summary>
    public EXDateObj GetEXDateObj()
    {
      // An empty object has both occurrence times set to DateTime.MinValue, which stands for "no
      // excluded occurrence".
      var result = new EXDateObj();

      // Null, empty and whitespace-only strings all skip JSON parsing.
      if (string.IsNullOrWhiteSpace(EXDate))
      {
        return result;
      }

      // EXDate must hold one JSON object with OccurrenceStart and OccurrenceEnd. Malformed JSON
      // throws here.
      return Newtonsoft.Json.JsonConvert.DeserializeObject<EXDateObj>(EXDate);
    }
    /// <summary>
    /// Has the entry been canceled (soft deleted)?
    /// </summary>
    public bool IsCanceled { get; set; }
    /// <summary>
    /// The id of the parent calendar entry
    /// </summary>
    public int? ParentItemID { get; set; }
    ///<summary>
    /// New index of the entry, handled by SQL with CTE
    ///</summary>
    public int Index { get; set; }

    ///<summary>
    /// New full name of the owner, handled by SQL with CTE
    ///</summary>
    public string? FullName { get; set; }
  }

  /// <summary>
  /// Represents EXDate as an object
  /// </summary>
  public class EXDateObj
  {
    /// <summary>
    /// Start time of the occurrence to exculde
    /// </summary>
    public DateTime OccurrenceStart { get; set; }
    /// <summary>
    /// Ending time of the occurrence to exculde
    /// </summary>
    public DateTime OccurrenceEnd { get; set; }
  }
}
