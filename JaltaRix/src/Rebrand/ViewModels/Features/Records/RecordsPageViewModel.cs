/*
 * Holds five notifying flags for which record types (messages, calls, calendar, journal, info
 * library) can be sent; all start false and change only when a caller sets them.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Records
{
    public class RecordsPageViewModel : BasePageViewModel
    {
        private bool _canSendMessagesRecord;
        /// <summary>
        /// Each setter raises PropertyChanged only when the value actually flips, so setting the
        /// same flag twice notifies once.
        /// </summary>
        public bool CanSendMessagesRecord
        {
            get => _canSendMessagesRecord;
            set => SetProperty(ref _canSendMessagesRecord, value);
        }

        private bool _canSendCallsRecord;
        public bool CanSendCallsRecord
        {
            get => _canSendCallsRecord;
            set => SetProperty(ref _canSendCallsRecord, value);
        }

        private bool _canSendCalendarRecord;
        public bool CanSendCalendarRecord
        {
            get => _canSendCalendarRecord;
            set => SetProperty(ref _canSendCalendarRecord, value);
        }

        private bool _canSendJournalRecord;
        public bool CanSendJournalRecord
        {
            get => _canSendJournalRecord;
            set => SetProperty(ref _canSendJournalRecord, value);
        }

        private bool _canSendInfoLibraryRecord;
        public bool CanSendInfoLibraryRecord
        {
            get => _canSendInfoLibraryRecord;
            set => SetProperty(ref _canSendInfoLibraryRecord, value);
        }
    }
}
