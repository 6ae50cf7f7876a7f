using System;

namespace ALRITRA.Core.Models.Calendar
{
  /// <summary>
  /// A stored calendar entry. For a recurring entry, StartTime and EndTime are those of the series;
  /// CalendarEntryDTO takes one occurrence of it.
  /// </summary>
  public class CalendarEntry
  {
    public int ItemID { get; set; }

    public int CaseID { get; set; }

    public int OwnerID { get; set; }

    public string? Subject { get; set; }

    public string? Notes { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }

    public DateTime CreatedWhen { get; set; }

    public DateTime? LastEdited { get; set; }

    public DateTime? LastViewed { get; set; }

    public bool IsNew { get; set; }

    public string? Color { get; set; }

    public string? RRule { get; set; }

    public DateTime? DTStart { get; set; }

    public DateTime? Until { get; set; }

    public bool IsRecurring { get; set; }

    public bool IsAllDay { get; set; }

    public bool IsCanceled { get; set; }

    public bool Deleted { get; set; }

    public int? ParentItemID { get; set; }
  }
}
