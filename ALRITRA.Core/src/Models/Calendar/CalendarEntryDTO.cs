/*
 * Flattens a calendar entry into a transfer object and adjusts it for the user who views it. The
 * copying constructor can replace the start and end times with those of a single occurrence.
 * ModifyDtoForUser changes the instance passed in and returns that same instance.
 */
using System;

namespace ALRITRA.Core.Models.Calendar
{
  public class CalendarEntryDTO
  {
    public CalendarEntryDTO()
    {
    }

    /// <summary>
    /// If occurrence times are given, for example for one expanded instance of a recurring entry,
    /// they replace StartTime and EndTime. All other copied fields come from the original entry,
    /// and CreatedInTimeZone is not copied, so it stays null.
    /// </summary>
    public CalendarEntryDTO(CalendarEntry originalEntry, DateTime? occurenceStartTime= null, DateTime? occurenceEndTime = null)
    {
      CreatedWhen = originalEntry.CreatedWhen;
      ItemID = originalEntry.ItemID;
      CaseID = originalEntry.CaseID;
      OwnerID = originalEntry.OwnerID;
      Subject = originalEntry.Subject;
      Notes = originalEntry.Notes;
      LastViewed = originalEntry.LastViewed;
      LastEdited = originalEntry.LastEdited;
      Color = originalEntry.Color;
      IsAllDay = originalEntry.IsAllDay;
      IsCanceled = originalEntry.IsCanceled;
      ParentItemID = originalEntry.ParentItemID;
      Deleted = originalEntry.Deleted;
      IsNew = originalEntry.IsNew;
      IsRecurring = originalEntry.IsRecurring;
      RRule = originalEntry.RRule;
      DTStart = originalEntry.DTStart;
      Until = originalEntry.Until;
      StartTime = occurenceStartTime.HasValue ? occurenceStartTime.Value: originalEntry.StartTime;
      EndTime = occurenceEndTime.HasValue ? occurenceEndTime.Value : originalEntry.EndTime;
    }

    /// <summary>
    /// Changes the given object in place. If one instance is passed for its owner first, IsNew
    /// becomes false, and a later call for another user no longer blanks the subject or notes.
    /// </summary>
    public static CalendarEntryDTO ModifyDtoForUser(CalendarEntryDTO dto, int userId)
    {
      if (dto.OwnerID == userId)
      {
        dto.IsNew = false; // IsNew must be set true at the serverside but we don't need it after this point.
        return dto;
      }

      // Only change IsNew markers.
      if (!dto.Deleted && dto.IsNew)
      {
        // A user who is not the owner, viewing an entry that is new and not deleted, gets an empty
        // subject and empty notes. Deleted or not-new entries keep their text.
        dto.Subject = string.Empty;
        dto.Notes = string.Empty;
      }

      return dto;
    }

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

    public string? CreatedInTimeZone { get; set; }

    public DateTime? DTStart { get; set; }

    public DateTime? Until { get; set; }

    public bool IsRecurring { get; set; }

    public bool IsAllDay { get; set; }

    public bool IsCanceled { get; set; }

    public bool Deleted { get; set; }

    public int? ParentItemID { get; set; }
  }
}
