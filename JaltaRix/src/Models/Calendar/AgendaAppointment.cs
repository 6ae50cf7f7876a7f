/*
 * Holds one calendar item as shown in an agenda slot, built from a CalendarEntryDTO. The
 * constructor takes the start and end for the shown slot separately from the entry's own start and
 * end. Flags mark whether the object stands for the start, middle or end part of a multi-day span.
 * Bindable properties raise change notifications through SetProperty, while the date and time
 * strings are computed on each read. Ownership decides editability and colour: the current user's
 * entries are editable with a "cerulean" default, while other users' entries are read-only with a
 * "slategray" default and can be flagged unseen.
 */
using System;
using System.Globalization;

using JaltaRix.Data;
using ALRITRA.Core.Models.Calendar;
using Xamarin.Forms;

namespace JaltaRix.Models.Calendar
{
    public partial class AgendaAppointment : ObservableObject
    {
        /// <summary>
        /// "h:mm tt" gives 12-hour time with the current culture's AM/PM designator, e.g. 14:05
        /// shows as "2:05 PM" under en-US; the date strings use the culture's short date pattern.
        /// </summary>
        private const string StartTimeFormat = "h:mm tt";
        private const string EndTimeFormat = "h:mm tt";

        private string _name;
        private string _description;
        private Color _color;
        private string _colorName;
        private DateTime _aptStartTime;
        private DateTime _aptEndTime;

        /// <summary>
        /// These hold the whole entry's start and end, while _aptStartTime and _aptEndTime hold the
        /// slot being shown.
        /// </summary>
        private DateTime entryStartTime;
        private DateTime entryEndTime;

        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public bool IsEditable { get; set; }
        public bool IsUnseen { get; set; }

        public bool IsAllDay { get; set; }

        public bool IsMultiDay { get; set; }
        public bool IsMultiDayStart { get; set; }
        public bool IsMultiDayMid { get; set; }
        public bool IsMultiDayEnd { get; set; }
        public bool IsRepeating { get; set; }

        public bool IsCanceled { get; set; }
        public bool IsException { get; set; }

        public string StartDate => AptStartDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

        public string StartTime => AptStartDateTime.ToString(StartTimeFormat);

        public string EndDate => AptEndDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

        public string EndTime => AptEndDateTime.ToString(EndTimeFormat);

        public string RRule { get; set; }

        public string EntryStartDate => EntryStartDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        public string EntryStartTime => EntryStartDateTime.ToString(StartTimeFormat);
        public string EntryEndDate => EntryEndDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        public string EntryEndTime => EntryEndDateTime.ToString(EndTimeFormat);

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }
        public string ColorName
        {
            get => _colorName;
            set => SetProperty(ref _colorName, value);
        }

        public DateTime AptStartDateTime
        {
            get => _aptStartTime;
            set => SetProperty(ref _aptStartTime, value);
        }

        public DateTime AptEndDateTime
        {
            get => _aptEndTime;
            set => SetProperty(ref _aptEndTime, value);
        }

        public DateTime EntryStartDateTime
        {
            get => entryStartTime;
            set => SetProperty(ref entryStartTime, value);
        }

        public DateTime EntryEndDateTime
        {
            get => entryEndTime;
            set => SetProperty(ref entryEndTime, value);
        }

        public DateTime? LastEdited { get; set; }
        public DateTime? LastViewed { get; set; }
        public DateTime? EntryUntil { get; set; }

        /// <summary>
        /// Leaves every value at its default for callers that fill properties one by one.
        /// </summary>
        public AgendaAppointment()
        {
        }

        public AgendaAppointment(CalendarEntryDTO entry, DateTime aptStart, DateTime aptEnd, bool isMultiDayStart = false, bool isMultiDayMid = false, bool isMultiDayEnd = false)
        {
            AptStartDateTime = aptStart;
            AptEndDateTime = aptEnd;

            EntryStartDateTime = entry.StartTime;
            EntryEndDateTime = entry.EndTime;

            // Optional dates are copied only when present, so missing ones stay null.
            if (entry.Until.HasValue)
            {
                EntryUntil = entry.Until.Value;
            }
            if (entry.LastViewed.HasValue)
            {
                LastViewed = entry.LastViewed.Value;
            }
            if (entry.LastEdited.HasValue)
            {
                LastEdited = entry.LastEdited.Value;
            }
            // Any ParentItemID value sets IsException; without one it stays false.
            if (entry.ParentItemID.HasValue)
            {
                IsException = true;
            }

            ItemID = entry.ItemID;
            OwnerID = entry.OwnerID;

            Name = entry.Subject;
            Description = entry.Notes;

            IsCanceled = entry.IsCanceled;

            // IsMultiDay becomes true only if at least one part flag is set; otherwise all four
            // multi-day flags stay false.
            if (isMultiDayStart || isMultiDayMid || isMultiDayEnd)
            {
                IsMultiDay = true;
                IsMultiDayStart = isMultiDayStart;
                IsMultiDayMid = isMultiDayMid;
                IsMultiDayEnd = isMultiDayEnd;
            }

            IsAllDay = entry.IsAllDay;
            IsRepeating = entry.IsRecurring;
            RRule = entry.RRule;

            // An entry owned by anyone other than AppSettings.UserID is read-only, is coloured
            // with true passed to ColorFromString, and is marked unseen only when the entry is
            // new.
            if (entry.OwnerID != AppSettings.UserID)
            {
                IsEditable = false;
                ColorName = entry.Color == "default-color" ? "slategray" : entry.Color;
                Color = AppCommonHelper.ColorFromString(ColorName, true);

                if (entry.IsNew)
                {
                    IsUnseen = true;
                }
            }
            else
            {
                IsEditable = true;
                ColorName = entry.Color == "default-color" ? "cerulean" : entry.Color;
                Color = AppCommonHelper.ColorFromString(ColorName);
            }
        }
    }
}
