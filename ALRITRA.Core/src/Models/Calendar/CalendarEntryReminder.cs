using System;

namespace ALRITRA.Core.Models.Calendar
{
  /// <summary>
  /// Each reminder is for one user on one entry. ProcessedTime stays null until the reminder is
  /// sent, so pending reminders are those with a null ProcessedTime.
  /// </summary>
  public class CalendarEntryReminder
  {
    ///<summary>
    /// Unique ID of this reminder object.
    ///</summary>
    public int ItemID
    { get; set; }
    ///<summary>
    /// Calendar entry associated with this reminder.
    ///</summary>
    public int TPCalendarEntryID
    { get; set; }
    ///<summary>
    /// Case that is associated with the calendar entry and this reminder.
    ///</summary>

    public int CaseID
    { get; set; }
    ///<summary>
    /// User that should receive the reminder.
    ///</summary>

    public int UserID
    { get; set; }
    ///<summary>
    /// Actual reminder date and time.
    ///</summary>

    public DateTime ReminderTime
    { get; set; }
    ///<summary>
    /// Date and time when the reminder gets processed.
    ///</summary>

    public DateTime? ProcessedTime
    { get; set; }
  }
}
