/*
 * Holds the appointments a notifications popup binds to, plus a command that shows an alert with
 * the tapped row's parameter on the app's main page.
 */
using System.Collections.ObjectModel;
using JaltaRix.Models.Calendar;
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2
{
    public class NotificationsPopupViewModel
    {
        private Command _rowTappedCommand;

        /// <summary>
        /// The caller's collection is stored, not copied, so the caller's later changes appear in
        /// Appointments.
        /// </summary>
        public NotificationsPopupViewModel(ObservableCollection<AgendaAppointment> appointments)
        {
            Appointments = appointments;
        }

        public NotificationsPopupViewModel()
        {
            Appointments = new ObservableCollection<AgendaAppointment>();
        }

        public ObservableCollection<AgendaAppointment> Appointments { get; set; }

        public Command RowTappedCommand
        {
            get
            {
                // Created on first read, then reused.
                return _rowTappedCommand ?? (_rowTappedCommand = new Command(id =>
                    {
                        Application.Current.MainPage.DisplayAlert("Selected Peron", "Person id : " + id.ToString(), "Ok");
                    }));
            }
        }
    }
}
