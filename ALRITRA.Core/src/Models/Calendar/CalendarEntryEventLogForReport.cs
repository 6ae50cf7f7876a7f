/*
 * Adds a row index and a display name to an event log entry for reports.
 */
namespace ALRITRA.Core.Models.Calendar
{
  public class CalendarEntryEventLogForReport : CalendarEntryEventLog
  {
    public int Index { get; set; }
    public string? FullName { get; set; }
  }
}
