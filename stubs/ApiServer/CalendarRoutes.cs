// Stand-in for the app's backend API (not in this repository): the co-parents' shared calendar. Events as
// created and edited, recurring series (RRULE: FREQ, INTERVAL, COUNT, UNTIL, BYDAY) expanded over the asked
// range, single occurrences edited or cancelled, deletions, and what each parent has not yet seen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Models.Calendar;

namespace ApiServer
{
    public class EventRec
    {
        public CalendarEntry E;
        public string CreatedInTimeZone;
        public int LastChangedBy;
        public DateTime LastChangedUtc;
        public DateTime? DeletedUtc;
        public int DeletedBy;
        public HashSet<DateTime> Exceptions = new HashSet<DateTime>();
        public Dictionary<int, DateTime> Viewed = new Dictionary<int, DateTime>();
    }

    public partial class Store
    {
        public Dictionary<int, EventRec> Events = new Dictionary<int, EventRec>();
        public Dictionary<int, DateTime> DeletedEventsSeen = new Dictionary<int, DateTime>();

        public IEnumerable<EventRec> EventsOf(User u) => Events.Values.Where(e => u.CaseId != null && e.E.CaseID == u.CaseId);

        public EventRec EventOf(User u, int id) =>
            Events.TryGetValue(id, out var e) && u.CaseId != null && e.E.CaseID == u.CaseId && !e.E.Deleted ? e : throw ApiError.NotFound("event");

        public bool IsNewFor(EventRec e, User u) =>
            e.LastChangedBy != u.Id && (!e.Viewed.TryGetValue(u.Id, out var seen) || seen < e.LastChangedUtc);

        public CalendarEntryDTO Dto(EventRec e, User u, DateTime? start = null, DateTime? end = null)
        {
            e.E.IsNew = IsNewFor(e, u);
            // The app reads it as the co-parent's view on the user's own event, the user's own on the co-parent's.
            e.E.LastViewed = e.Viewed.Where(x => x.Key != e.E.OwnerID).Select(x => (DateTime?)x.Value).FirstOrDefault();
            return CalendarEntryDTO.ModifyDtoForUser(new CalendarEntryDTO(e.E, start, end), u.Id);
        }

        /// <summary>Each occurrence of the event that overlaps [from, to).</summary>
        public IEnumerable<(DateTime start, DateTime end)> Occurrences(EventRec e, DateTime from, DateTime to)
        {
            var len = e.E.EndTime - e.E.StartTime;
            if (!e.E.IsRecurring || string.IsNullOrEmpty(e.E.RRule))
            {
                if (e.E.StartTime < to && e.E.EndTime >= from) yield return (e.E.StartTime, e.E.EndTime);
                yield break;
            }
            // The app sends DTStart as the start's day at midnight; occurrences keep the start's time of day.
            foreach (var s in Expand(e.E.RRule, e.E.StartTime, e.E.Until, to))
            {
                if (e.Exceptions.Contains(s)) continue;
                if (s + len >= from) yield return (s, s + len);
            }
        }

        static IEnumerable<DateTime> Expand(string rrule, DateTime dtStart, DateTime? until, DateTime to)
        {
            // Only FREQ, INTERVAL, COUNT, UNTIL and BYDAY are read; other RFC 5545 rule parts such
            // as BYMONTHDAY, BYSETPOS and WKST are ignored here.
            var parts = rrule.Replace("RRULE:", "").Split(';', StringSplitOptions.RemoveEmptyEntries)
                             .Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0].ToUpperInvariant(), p => p[1]);
            var freq = parts.TryGetValue("FREQ", out var f) ? f.ToUpperInvariant() : "DAILY";
            var interval = parts.TryGetValue("INTERVAL", out var iv) && int.TryParse(iv, out var i) && i > 0 ? i : 1;
            int? count = parts.TryGetValue("COUNT", out var c) && int.TryParse(c, out var n) ? n : null;
            // The trailing Z is trimmed, so a UTC UNTIL is compared as if it were on the start's
            // own clock rather than converted as RFC 5545 intends.
            if (parts.TryGetValue("UNTIL", out var u) && DateTime.TryParseExact(u.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out var ud))
                until = until == null || ud < until ? ud : until;
            // Only the last two letters of each BYDAY entry are kept, so an ordinal such as -1FR
            // means every Friday, not the last Friday as in RFC 5545. Unknown codes become Sunday,
            // and BYDAY is applied only under WEEKLY.
            var days = parts.TryGetValue("BYDAY", out var bd)
                ? bd.Split(',').Select(d => d.Trim().ToUpperInvariant()).Select(d => d.Substring(Math.Max(0, d.Length - 2))).Select(d =>
                    d switch { "MO" => DayOfWeek.Monday, "TU" => DayOfWeek.Tuesday, "WE" => DayOfWeek.Wednesday, "TH" => DayOfWeek.Thursday,
                               "FR" => DayOfWeek.Friday, "SA" => DayOfWeek.Saturday, _ => DayOfWeek.Sunday }).ToHashSet()
                : null;
            var produced = 0;
            // Expansion stops after 5000 periods even with no COUNT or UNTIL, where an RFC 5545
            // rule would repeat forever; a plain daily rule here ends about 13.7 years after its
            // start.
            for (var step = 0; step < 5000; step++)
            {
                IEnumerable<DateTime> batch;
                switch (freq)
                {
                    case "WEEKLY":
                        // Each week window is the seven days counted from the start's weekday, not
                        // a WKST-aligned week. With a Wednesday start, INTERVAL=2 and BYDAY=MO,WE,
                        // this yields the Monday five days later, where RFC 5545 would give the
                        // Monday of the third week.
                        var weekStart = dtStart.AddDays(7 * interval * step);
                        batch = days == null ? new[] { weekStart }
                            : Enumerable.Range(0, 7).Select(d => weekStart.AddDays(d)).Where(d => days.Contains(d.DayOfWeek));
                        break;
                    // AddMonths and AddYears clamp to the month's last day, so a series starting
                    // on 31 January falls on 28 or 29 February. RFC 5545 instead skips such
                    // invalid dates and does not count them toward COUNT.
                    case "MONTHLY": batch = new[] { dtStart.AddMonths(interval * step) }; break;
                    case "YEARLY": batch = new[] { dtStart.AddYears(interval * step) }; break;
                    default: batch = new[] { dtStart.AddDays(interval * step) }; break;
                }
                foreach (var s in batch.OrderBy(x => x))
                {
                    if (s < dtStart) continue;
                    if ((until != null && s > until) || (count != null && produced >= count) || s >= to) yield break;
                    produced++;
                    yield return s;
                }
            }
        }

        public void Touch(EventRec e, User u)
        {
            e.LastChangedBy = u.Id;
            e.LastChangedUtc = Now;
            e.E.LastEdited = Now;
            e.Viewed[u.Id] = Now;
        }
    }

    public static class CalendarRoutes
    {
        static DateTime? Ticks(string s) => long.TryParse(s, out var t) && t > 0 ? new DateTime(t) : null;

        public static void Map(Routes r)
        {
            r.Get("/api/Calendar/GetEventsForRange", q =>
            {
                var req = q.Query<GetEventsForRangeRequest>();
                return Res.Ok<GetEventsForRangeResult, GetEventsForRangeError>(new GetEventsForRangeResult { Events = Range(q, req.StartTimeTicks, req.EndTimeTicks) });
            });
            r.Get("/api/Calendar/GetNavigationEventsForRange", q =>
            {
                var req = q.Query<GetNavigationEventsForRangeRequest>();
                return Res.Ok<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError>(new GetNavigationEventsForRangeResult { NavigationEvents = Range(q, req.StartTimeTicks, req.EndTimeTicks) });
            });
            r.Get("/api/Calendar/GetEventsForDay", q =>
            {
                var day = (Ticks(q.Q("DayTicks")) ?? q.S.Now).Date;
                var list = new List<CalendarEntry>();
                foreach (var e in q.S.EventsOf(q.User).Where(e => !e.E.Deleted))
                    foreach (var (s, en) in q.S.Occurrences(e, day, day.AddDays(1)))
                    {
                        var dto = q.S.Dto(e, q.User, s, en);
                        list.Add(new CalendarEntry
                        {
                            ItemID = dto.ItemID, CaseID = dto.CaseID, OwnerID = dto.OwnerID, Subject = dto.Subject, Notes = dto.Notes, StartTime = s, EndTime = en,
                            CreatedWhen = dto.CreatedWhen, LastEdited = dto.LastEdited, LastViewed = dto.LastViewed, IsNew = dto.IsNew, Color = dto.Color,
                            RRule = dto.RRule, DTStart = dto.DTStart, Until = dto.Until, IsRecurring = dto.IsRecurring, IsAllDay = dto.IsAllDay,
                            IsCanceled = dto.IsCanceled, Deleted = dto.Deleted, ParentItemID = dto.ParentItemID
                        });
                    }
                return Res.Ok<GetEventsForDayResult, GetEventsForDayError>(new GetEventsForDayResult { Events = list.OrderBy(x => x.StartTime).ToList() });
            });
            r.Get("/api/Calendar/GetEvent", q =>
            {
                if (!q.S.Events.TryGetValue(q.QInt("ItemId"), out var e) || e.E.CaseID != q.User.CaseId || e.E.Deleted)
                    return Res.Fail<GetEventResult, GetEventError>(GetEventError.NotFound, "event not found");
                e.Viewed[q.User.Id] = q.S.Now;
                return Res.Ok<GetEventResult, GetEventError>(new GetEventResult { Event = q.S.Dto(e, q.User) });
            });
            r.Get("/api/Calendar/GetUnseenEvents", q => Res.Ok<GetUnseenEventsResult, GetUnseenEventsError>(new GetUnseenEventsResult
            {
                Events = q.S.EventsOf(q.User).Where(e => !e.E.Deleted && q.S.IsNewFor(e, q.User)).OrderBy(e => e.E.StartTime).Select(e => q.S.Dto(e, q.User)).ToList()
            }));
            r.Get("/api/Calendar/GetNewEventsCount", q => Res.Ok<GetNewEventsCountResult, GetNewEventsCountError>(new GetNewEventsCountResult
            {
                Count = q.S.EventsOf(q.User).Count(e => !e.E.Deleted && q.S.IsNewFor(e, q.User))
            }));
            r.Get("/api/Calendar/GetHasNewDeletedEvents", q =>
            {
                var seen = q.S.DeletedEventsSeen.TryGetValue(q.User.Id, out var d) ? d : DateTime.MinValue;
                return Res.Ok<GetHasNewDeletedEventsResult, GetHasNewDeletedEventsError>(new GetHasNewDeletedEventsResult
                {
                    HasNewDeletedEvents = q.S.EventsOf(q.User).Any(e => e.E.Deleted && e.DeletedBy != q.User.Id && e.DeletedUtc > seen)
                });
            });
            r.Get("/api/Calendar/GetDeletedEvents", q =>
            {
                var req = q.Query<GetDeletedEventsRequest>();
                q.S.DeletedEventsSeen[q.User.Id] = q.S.Now;
                var list = q.S.EventsOf(q.User).Where(e => e.E.Deleted).OrderByDescending(e => e.DeletedUtc);
                return Res.Ok<GetDeletedEventsResult, GetDeletedEventsError>(new GetDeletedEventsResult
                {
                    Events = MessagingRoutes.Page(list, req.PageNumber, req.PageSize).Select(e => q.S.Dto(e, q.User)).ToList()
                });
            });

            r.Post("/api/Calendar/CreateEvent", q =>
            {
                var b = q.Body<CreateEventRequest>();
                var start = Ticks(b.StartTimeTicks);
                var end = Ticks(b.EndTimeTicks);
                if (q.User.CaseId == null) return Res.Fail<CreateEventResult, CreateEventError>(default, "The account is not matched with a co-parent.");
                if (string.IsNullOrWhiteSpace(b.Subject) || start == null || end == null || end < start)
                    return Res.Fail<CreateEventResult, CreateEventError>(default, "A subject and a start before the end are required.");
                var e = new EventRec
                {
                    CreatedInTimeZone = b.CreatedInTimeZone,
                    E = new CalendarEntry
                    {
                        ItemID = q.S.NextId(), CaseID = q.User.CaseId.Value, OwnerID = q.User.Id, Subject = b.Subject.Trim(), Notes = b.Notes,
                        StartTime = start.Value, EndTime = end.Value, CreatedWhen = q.S.Now, Color = b.Color, RRule = string.IsNullOrWhiteSpace(b.RRule) ? null : b.RRule,
                        DTStart = Ticks(b.DTStartTicks) ?? (string.IsNullOrWhiteSpace(b.RRule) ? null : start), Until = Ticks(b.UntilTicks),
                        IsRecurring = !string.IsNullOrWhiteSpace(b.RRule), IsAllDay = b.IsAllDay
                    }
                };
                q.S.Events[e.E.ItemID] = e;
                q.S.Touch(e, q.User);
                e.E.LastEdited = null;
                return Res.Ok<CreateEventResult, CreateEventError>(new CreateEventResult { EventID = e.E.ItemID });
            });
            r.Post("/api/Calendar/EditEvent", q =>
            {
                var b = q.Body<EditEventRequest>();
                var e = q.S.EventOf(q.User, b.ItemID);
                var start = Ticks(b.StartTimeTicks) ?? e.E.StartTime;
                var end = Ticks(b.EndTimeTicks) ?? e.E.EndTime;
                if (end < start) return Res.Fail<EditEventResult, EditEventError>(default, "The start must be before the end.");
                if (!string.IsNullOrWhiteSpace(b.Subject)) e.E.Subject = b.Subject.Trim();
                e.E.Notes = b.Notes;
                e.E.StartTime = start;
                e.E.EndTime = end;
                if (b.Color != null) e.E.Color = b.Color;
                q.S.Touch(e, q.User);
                return Res.Ok<EditEventResult, EditEventError>(new EditEventResult { EventID = e.E.ItemID });
            });
            r.Post("/api/Calendar/EditSeries", q =>
            {
                var b = q.Body<EditSeriesRequest>();
                var e = q.S.EventOf(q.User, b.ItemID);
                if (!string.IsNullOrWhiteSpace(b.Subject)) e.E.Subject = b.Subject.Trim();
                e.E.Notes = b.Notes;
                e.E.StartTime = Ticks(b.StartTimeTicks) ?? e.E.StartTime;
                e.E.EndTime = Ticks(b.EndTimeTicks) ?? e.E.EndTime;
                e.E.RRule = string.IsNullOrWhiteSpace(b.RRule) ? null : b.RRule;
                e.E.IsRecurring = e.E.RRule != null;
                e.E.DTStart = Ticks(b.DTStartTicks) ?? (e.E.IsRecurring ? e.E.StartTime : null);
                e.E.Until = Ticks(b.UntilTicks);
                if (b.CreatedInTimeZone != null) e.CreatedInTimeZone = b.CreatedInTimeZone;
                if (b.Color != null) e.E.Color = b.Color;
                q.S.Touch(e, q.User);
                return Res.Ok<EditSeriesResult, EditSeriesError>(new EditSeriesResult { EventID = e.E.ItemID });
            });
            r.Post("/api/Calendar/EditOccurence", q =>
            {
                var b = q.Body<EditOccurenceRequest>();
                var series = q.S.EventOf(q.User, b.ItemId);
                var occ = Ticks(b.OccurenceDateTimeTicks);
                if (!series.E.IsRecurring || occ == null) return Res.Fail<EditOccurenceResult, EditOccurenceError>(default, "Not an occurrence of a series.");
                series.Exceptions.Add(occ.Value);
                var len = series.E.EndTime - series.E.StartTime;
                var e = new EventRec
                {
                    CreatedInTimeZone = series.CreatedInTimeZone,
                    E = new CalendarEntry
                    {
                        ItemID = q.S.NextId(), CaseID = series.E.CaseID, OwnerID = series.E.OwnerID, Subject = series.E.Subject, Notes = b.Notes,
                        StartTime = Ticks(b.StartTimeTicks) ?? occ.Value, EndTime = Ticks(b.EndTimeTicks) ?? occ.Value + len, CreatedWhen = q.S.Now,
                        Color = b.Color ?? series.E.Color, IsAllDay = series.E.IsAllDay, ParentItemID = series.E.ItemID
                    }
                };
                q.S.Events[e.E.ItemID] = e;
                q.S.Touch(e, q.User);
                return Res.Ok<EditOccurenceResult, EditOccurenceError>(new EditOccurenceResult { EventID = e.E.ItemID });
            });
            r.Post("/api/Calendar/CancelOccurence", q =>
            {
                var b = q.Body<CancelOccurenceRequest>();
                var series = q.S.EventOf(q.User, b.ItemId);
                var occ = Ticks(b.ExceptionStartDateTimeTicks);
                if (occ == null) return Res.Fail<CancelOccurenceResult, CancelOccurenceError>(default, "The occurrence is required.");
                if (series.E.IsRecurring) series.Exceptions.Add(occ.Value);
                else series.E.IsCanceled = true;
                q.S.Touch(series, q.User);
                return Res.Ok<CancelOccurenceResult, CancelOccurenceError>(new CancelOccurenceResult { Success = true, ExceptionDate = occ.Value });
            });
            r.Post("/api/Calendar/SetEventColor", q =>
            {
                var b = q.Body<SetEventColorRequest>();
                q.S.EventOf(q.User, b.ItemId).E.Color = b.Color;
                return Res.Ok<SetEventColorResult, SetEventColorError>(new SetEventColorResult { Color = b.Color });
            });
            r.Post("/api/Calendar/DeleteEvent", q =>
            {
                var e = q.S.EventOf(q.User, q.Body<DeleteEventRequest>().ItemId);
                foreach (var x in new[] { e }.Concat(q.S.EventsOf(q.User).Where(c => c.E.ParentItemID == e.E.ItemID && !c.E.Deleted)))
                {
                    x.E.Deleted = true;
                    x.DeletedUtc = q.S.Now;
                    x.DeletedBy = q.User.Id;
                }
                return Res.Ok<DeleteEventResult, DeleteEventError>(new DeleteEventResult { ItemId = e.E.ItemID });
            });
        }

        static List<CalendarEntryDTO> Range(Req q, string fromTicks, string toTicks)
        {
            var from = Ticks(fromTicks) ?? DateTime.MinValue;
            var to = Ticks(toTicks) ?? DateTime.MaxValue;
            var list = new List<CalendarEntryDTO>();
            foreach (var e in q.S.EventsOf(q.User).Where(e => !e.E.Deleted && !e.E.IsCanceled))
                foreach (var (s, en) in q.S.Occurrences(e, from, to))
                    list.Add(q.S.Dto(e, q.User, s, en));
            return list.OrderBy(x => x.StartTime).ToList();
        }
    }
}
