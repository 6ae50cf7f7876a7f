/*
 * Groups the agenda appointments of one day under a heading built from GroupDateTime.
 */
using System;
using System.Collections.ObjectModel;

namespace JaltaRix.Models.Calendar
{
    public class AppointmentGroup : ObservableCollection<AgendaAppointment>
    {
        /// <summary>
        /// The format gives the day name, month name and two-digit day, so the 5th shows as "05".
        /// </summary>
        public string GroupTitle => GroupDateTime.ToString("dddd, MMMM dd");

        public DateTime GroupDateTime { get; set; }

        /// <summary>
        /// The base constructor copies the items, so later changes to the passed collection do not
        /// appear in this group.
        /// </summary>
        public AppointmentGroup(DateTime groupDateTime, ObservableCollection<AgendaAppointment> appointments) : base(appointments)
        {
            GroupDateTime = groupDateTime;
        }
    }
}
