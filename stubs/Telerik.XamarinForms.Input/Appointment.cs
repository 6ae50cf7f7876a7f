// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Input), which no registry here serves.
// Written from the app's callers: TPCalendarAppointment implements IAppointment, the navigation popups
// fill Appointment objects, and the day page reads the tapped appointment.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public interface IAppointment
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        string Title { get; }
        string Detail { get; }
        bool IsAllDay { get; }
    }

    public class Appointment : IAppointment
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public bool IsAllDay { get; set; }
        public Color Color { get; set; }
    }

    public class AppointmentTappedEventArgs : EventArgs
    {
        public AppointmentTappedEventArgs(IAppointment appointment)
        {
            Appointment = appointment;
        }

        public IAppointment Appointment { get; }
    }

    public class SegmentedControlItemTappedEventArgs : EventArgs
    {
        public SegmentedControlItemTappedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
