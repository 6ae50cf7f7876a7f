/*
 * Adapts appointment data to Telerik's IAppointment interface for the calendar control.
 */
using System;

using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace JaltaRix.Models.Calendar
{
    public class TPCalendarAppointment : IAppointment
    {
        private string _title;
        private string _detail;

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// A null assignment is stored as an empty string, and the getter also maps null to "", so
        /// Title and Detail never return null.
        /// </summary>
        public string Title { get => _title ?? ""; set => _title = value == null ? "" : value; }
        public string Detail { get => _detail ?? ""; set => _detail = value == null ? "" : value; }
        public bool IsAllDay { get; set; }
        public Color Color { get; set; }
    }
}
