/*
 * Holds the state of a calendar agenda screen: the month range being shown, whether a popup is
 * open, the raw calendar entries, their grouped display form and two alert flags. Each property
 * writes through the base class's SetProperty. Nothing here filters CalendarEntries by the month
 * range or builds AgendaDisplayGroups from them, so callers must keep those in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using JaltaRix.Models.Calendar;
using ALRITRA.Core.Models.Calendar;
using ALRITRA.Core.Models.Case;
using Xamarin.Essentials;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Calendar
{
    public class AgendaPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Until assigned, both month bounds are DateTime.MinValue, and nothing here checks that
        /// the start comes before the end.
        /// </summary>
        private DateTime _displayMonthStartTime;
        public DateTime DisplayMonthStartTime
        {
            get => _displayMonthStartTime;
            set => SetProperty(ref _displayMonthStartTime, value);
        }

        private DateTime _displayMonthEndTime;
        public DateTime DisplayMonthEndTime
        {
            get => _displayMonthEndTime;
            set => SetProperty(ref _displayMonthEndTime, value);
        }

        private bool _viewingPopup;
        public bool ViewingPopup
        {
            get => _viewingPopup;
            set => SetProperty(ref _viewingPopup, value);
        }

        private List<CalendarEntryDTO> _calendarEntries = new List<CalendarEntryDTO>();
        public List<CalendarEntryDTO> CalendarEntries
        {
            get => _calendarEntries;
            set => SetProperty(ref _calendarEntries, value);
        }

        private ObservableCollection<AppointmentGroup> _agendaDisplayGroups = new ObservableCollection<AppointmentGroup>();
        public ObservableCollection<AppointmentGroup> AgendaDisplayGroups
        {
            get => _agendaDisplayGroups;
            set => SetProperty(ref _agendaDisplayGroups, value);
        }

        private bool _shouldShowNotificationAlert;
        public bool ShouldShowNotificationAlert
        {
            get => _shouldShowNotificationAlert;
            set => SetProperty(ref _shouldShowNotificationAlert, value);
        }

        /// <summary>
        /// This flag is kept separate from ShouldShowNotificationAlert, and setting one does not
        /// change the other.
        /// </summary>
        private bool _hasUnseenDeletedEvents;
        public bool HasUnseenDeletedEvents
        {
            get => _hasUnseenDeletedEvents;
            set => SetProperty(ref _hasUnseenDeletedEvents, value);
        }
    }
}
