/*
 * Holds one message thread for its page and turns paged thread data into list entries in two
 * stages. Raw items in ThreadItems are flattened with their attachments by ProcessThreadItems into
 * the sorted ProcessedThreadItems. ProcessListViewModel then maps those into ListViewSource. Each
 * stage clears its input list when done, so ProcessThreadItems must run before
 * ProcessListViewModel for every fetched batch. DefaultPageParams builds the request for a
 * thread's first page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaRix.Data;
using JaltaRix.Models.Attachments;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Communication.Messaging
{
    public class ViewMessagePageViewModel: BaseViewModel
    {
        private const int PAGE_SIZE = 10;
        private int _threadID;
        public int ThreadID { get => _threadID; set => SetProperty(ref _threadID, value); }

        private string _threadSubject;
        public string ThreadSubject { get => _threadSubject; set => SetProperty(ref _threadSubject, value); }
        
        private List<MessagingThreadItem> _threadItems = new List<MessagingThreadItem>();
        public List<MessagingThreadItem> ThreadItems { get => _threadItems; set=> SetProperty(ref _threadItems, value); }
        
        private List<MessagingThreadItem> _processedThreadItems = new List<MessagingThreadItem>();
        public List<MessagingThreadItem> ProcessedThreadItems { get => _processedThreadItems; set => SetProperty(ref _processedThreadItems, value); }
        
        private GetThreadItemsPagedParam _getThreadItemsPagedParam = new GetThreadItemsPagedParam();

        public GetThreadItemsPagedParam GetThreadItemsPagedParam { 
            get => _getThreadItemsPagedParam; 
            set => SetProperty(ref _getThreadItemsPagedParam, value); 
        }

        public List<PhoneAttachment> PhoneAttachments { get; set; } = new List<PhoneAttachment>();

        public List<VaultItem> VaultAttachments { get; set; } = new List<VaultItem>();

        private ObservableCollection<ViewMessagePageListViewModel> _listViewSource = new ObservableCollection<ViewMessagePageListViewModel>();
        public ObservableCollection<ViewMessagePageListViewModel> ListViewSource { 
            get => _listViewSource; 
            set => SetProperty(ref _listViewSource, value); 
        }

        public bool CanLoadMore { get; set; } = true;

        public MessagesPage ParentPage { get; set; }

        public bool LoadMoreEventAttached { get; set; } = false;

        public bool ShowingPopup { get; set; } = false;
        
        public GetThreadItemsPagedParam DefaultPageParams()
        {
            // MostRecentTicks is a fixed far-future date, so the starting point lies after any
            // real entry date. ThreadID is read at call time, so it must be set before this is
            // called.
            var pageParams = new GetThreadItemsPagedParam()
            {
                MostRecentTicks = new DateTime(2100, 12, 1).Ticks,
                PageSize = PAGE_SIZE,
                ThreadID = ThreadID,
                CheckForNew = true,
                IncludeCallEvents = true,
            };

            return pageParams;
        }
        
        public void ProcessThreadItems(bool insertAtTop = false)
        {
            // The property is replaced further down by a new sorted list, so this clears whichever
            // list instance the previous call left behind.
            ProcessedThreadItems.Clear();

            foreach (var item in ThreadItems)
            {
                ProcessedThreadItems.Add(item);

                if (item.Attachments != null)
                {
                    foreach (var attachment in item.Attachments)
                    {
                        // Each attachment becomes its own entry of type Attachment. It is dated by
                        // its upload time and takes case, thread and sender from the parent
                        // message. Attachments is null, so the entry is never expanded again.
                        var newItem = new MessagingThreadItem()
                        {
                            ItemType = ThreadItemType.Attachment,
                            ItemID = attachment.ItemID,
                            EntryDate = attachment.UploadDateTime,
                            EntryDateUtc = attachment.UploadDateTimeUtc,
                            CaseID = item.CaseID,
                            ThreadID = item.ThreadID,
                            UserID = item.UserID,
                            Name = item.Name,
                            FileName = attachment.FileName,
                            Attachments = null,
                            IsBlobDeleted = attachment.IsBlobDeleted,
                        };

                        ProcessedThreadItems.Add(newItem);
                    }
                }
            }

            // The second ordering replaces the first as the primary key rather than adding a
            // secondary one. The result is sorted by AltEntryDateUtc descending. Because LINQ
            // sorting is stable, items with equal AltEntryDateUtc keep ascending EntryDateUtc
            // order.
            ProcessedThreadItems = ProcessedThreadItems
                .OrderBy(x => x.EntryDateUtc)
                .OrderByDescending(x => x.AltEntryDateUtc)
                .ToList();

            if (insertAtTop)
            {
                // Reversing gives ascending AltEntryDateUtc. ProcessListViewModel then inserts
                // each item at index 0, so the batch ends up newest-first, the same as appending
                // the unreversed list. For example, descending A,B,C becomes C,B,A, and inserting
                // each at the top leaves A,B,C.
                ProcessedThreadItems.Reverse();
            }
            
            // Emptying the raw items keeps the next fetched page from being processed together
            // with this one.
            ThreadItems.Clear();
        }

        public void ProcessListViewModel(bool insertAtTop = false, Action<ViewMessagePageListViewModel> scrollToItem = null)
        {
            try
            {

                // The current first entry is captured before any insert so the view can be
                // scrolled back to it once new items push it down.
                var oldTopItem = ListViewSource.Count > 0
                    ? ListViewSource[0]
                    : null;

                foreach (var item in ProcessedThreadItems)
                {
                    var listViewSourceItem = ProcessListViewSourceItem(item);

                    // If the item does not already exist in the list view source
                    if (!ListViewSource.Any(x => x.ItemID == listViewSourceItem.ItemID))
                    {
                        if (insertAtTop)
                        {
                            // The duplicate check above compares only ItemID, so an item already
                            // shown is skipped whether it is inserted or appended.
                            ListViewSource.Insert(0, listViewSourceItem);

                            if (oldTopItem != null)
                            {
                                // This runs once for every item inserted at the top, not once for
                                // the whole batch.
                                scrollToItem?.Invoke(oldTopItem);
                            }
                        }
                        else
                        {
                            ListViewSource.Add(listViewSourceItem);
                        }
                    }
                }

                // Clearing here prevents a second call from walking the same items again.
                ProcessedThreadItems.Clear();
            }
            catch (Exception ex)
            {
                // The exception is reported and swallowed. Entries added before the failure stay
                // in ListViewSource, and ProcessedThreadItems is not cleared.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Maps the model with App.Mapper, then sets Position from whether the sender is the
        /// signed-in user. System, attachment and call items give the current user 1 and others 0.
        /// Regular and detail thread messages use the opposite values. Any other ItemType keeps the
        /// Position the mapper produced.
        /// </summary>
        private ViewMessagePageListViewModel ProcessListViewSourceItem(MessagingThreadItem messagingThreadItem)
        {
            // Convert the model to the viewModel
            var vm = App.Mapper.Map<ViewMessagePageListViewModel>(messagingThreadItem);

            switch (vm.ItemType)
            {
                case ThreadItemType.System:
                case ThreadItemType.Attachment:
                case ThreadItemType.Call:
                case ThreadItemType.SentCall:
                case ThreadItemType.ReceivedCall:
                    {
                        vm.Position = (ListViewPosition)(messagingThreadItem.UserID == AppSettings.UserID ? 1 : 0);
                        break;
                    }
                case ThreadItemType.ThreadRegular:
                case ThreadItemType.ThreadDetails:
                {
                        vm.Position = (ListViewPosition)(messagingThreadItem.UserID == AppSettings.UserID ? 0 : 1);
                        break;
                    }
            }

            return vm;
        }

        public ViewMessagePageViewModel() : base()
        {
        }
    }
}
