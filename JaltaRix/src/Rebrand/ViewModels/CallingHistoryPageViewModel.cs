/*
 * Holds the state of a paged, filterable call history list and turns incoming CallingLogItem
 * entries into GenericCall objects. AddCalls maps and appends items to Calls, while SetNextPage
 * and ResetPaging move the zero-based Page counter that callers use to fetch the next batch. Every
 * settable property notifies through SetProperty, but appending to Calls or to the observable
 * collections notifies only through those collections, not through this class.
 * VoicemailHistoryPageViewModel reuses all of it as a distinct type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaltaRix.Data;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Rebrand.ViewModels
{
    public class CallingHistoryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Plain auto-property: unlike the others in this class it raises no PropertyChanged.
        /// </summary>
        public bool VoicemailBellHasUpdate { get; set; }

        private int _page;
        private string _searchTerm = string.Empty;
        private bool _canLoadMore = true;
        private FilterCallsBy _filter;
        private bool _searchActive;
        private bool _loadMoreEventAttached;
        private bool _buyMinutesButtonAdded;

        /// <summary>
        /// Static and mutable, so one value is shared by every instance of this class and of its
        /// subclass.
        /// </summary>
        public static int PAGE_SIZE = 20;
        private List<GenericCall> _calls = new List<GenericCall>();

        private int _unseenVoicemailCount;

        private ObservableCollection<CallingLogItem> _voicemailListViewSource = new ObservableCollection<CallingLogItem>();
        private ObservableCollection<CallingLogItem> _listViewSource = new ObservableCollection<CallingLogItem>();

        public int Page
        {
            get => _page;
            set => SetProperty(ref _page, value);
        }
        public FilterCallsBy Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        public bool SearchActive
        {
            get => _searchActive;
            set => SetProperty(ref _searchActive, value);
        }

        public bool CanLoadMore
        {
            get => _canLoadMore;
            set => SetProperty(ref _canLoadMore, value);
        }

        public bool LoadMoreEventAttached
        {
            get => _loadMoreEventAttached;
            set => SetProperty(ref _loadMoreEventAttached, value);
        }

        public bool BuyMinutesButtonAdded
        {
            get => _buyMinutesButtonAdded;
            set => SetProperty(ref _buyMinutesButtonAdded, value);
        }

        public List<GenericCall> Calls
        {
            get => _calls;
            set => SetProperty(ref _calls, value);
        }

        public int UnseenVoicemailCount
        {
            get => _unseenVoicemailCount;
            set => SetProperty(ref _unseenVoicemailCount, value);
        }

        public ObservableCollection<CallingLogItem> VoicemailListViewSource
        {
            get => _voicemailListViewSource;
            set => SetProperty(ref _voicemailListViewSource, value);
        }

        public ObservableCollection<CallingLogItem> ListViewSource
        {
            get => _listViewSource;
            set => SetProperty(ref _listViewSource, value);
        }

        public void AddCalls(List<CallingLogItem> newCalls)
        {
            try
            {
                if (Calls == null)
                    Calls = new List<GenericCall>();

                // A null newCalls throws here and is reported by the catch. If mapping or flagging
                // fails partway, the items already added stay in Calls and the rest of the batch
                // is dropped.
                foreach (CallingLogItem call in newCalls)
                {
                    GenericCall genericCall = App.Mapper.Map<GenericCall>(call);
                    genericCall.SetMissedFlags(AppSettings.UserID);
                    genericCall.SetVoicemailIsUnseen(AppSettings.UserID);

                    // Calls is a plain List, so this add raises no notification; only replacing
                    // Calls does.
                    Calls.Add(genericCall);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public int SetNextPage()
        {
            // Page starts at 0, so the first call returns 1 and the next returns 2.
            Page += 1;
            return Page;
        }

        public void ResetPaging()
        {
            Page = 0;
        }

        public void SetFilter(FilterCallsBy filter)
        {
            Filter = filter;
        }


        public GetCallsResult GetCallsResult { get; set; }


        public List<CallingLogItem> CallingListConversion(List<CallingPageCollectionViewModel> callingList)
        {
            List<CallingLogItem> returnList = new List<CallingLogItem>();

            foreach(CallingPageCollectionViewModel item in callingList)
            {
                // Going through object makes this a runtime type check with no user-defined
                // conversion; an element that is not a CallingLogItem at runtime throws
                // InvalidCastException, which is not caught here.
                returnList.Add((CallingLogItem)(object)item);
            }

            return returnList;
        }
    }

    public class VoicemailHistoryPageViewModel : CallingHistoryPageViewModel
    {

    }
}
