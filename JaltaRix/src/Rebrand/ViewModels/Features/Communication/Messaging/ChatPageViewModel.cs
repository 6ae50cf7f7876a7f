/*
 * Builds the chat list for one messaging thread in two steps. ProcessThreadItems turns ThreadItems
 * into the staging list ProcessedThreadItems, giving each attachment its own entry and sorting the
 * result. ProcessListViewModel or InsertListViewModel then maps each staged entry to a
 * ChatPageCollectionViewModel row, adds it to ListViewSource if no row with that ItemID exists,
 * and clears the staging list, so processing must come before either of them. The request builders
 * read ThreadID when they are called, so ThreadID has to be set first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using AutoMapper;
using JaltaRix.Data;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Services;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    public class ChatPageViewModel : BaseViewModel
    {
        private const int PAGE_SIZE = 20;
        private int _threadID;
        private int? _highlightItemID;
        private string _threadSubject;
        private DateTime? _threadCreatedOn;
        private int? _threadCreatedByUserID;

        private List<MessagingThreadItem> _threadItems = new List<MessagingThreadItem>();
        private List<MessagingThreadItem> _processedThreadItems = new List<MessagingThreadItem>();

        private GetThreadItemsPagedParam _getThreadItemsPagedParam = new GetThreadItemsPagedParam();
        private GetLatestThreadItems _getLatestThreadItemsPaged = new GetLatestThreadItems();
        private ObservableCollection<ChatPageCollectionViewModel> _listViewSource = new ObservableCollection<ChatPageCollectionViewModel>();
        public bool _showingPopup;
        public bool _useLatestThreadItems;
        private bool _loadMoreEventAttached;
        public bool UpdateFromTop { get; set; } = true; 

        public int ThreadID
        {
            get => _threadID;
            set => SetProperty(ref _threadID, value);
        }

        public int? HighlightItemID
        {
            get => _highlightItemID;
            set => SetProperty(ref _highlightItemID, value);
        }

        public string ThreadSubject
        {
            get => _threadSubject;
            set => SetProperty(ref _threadSubject, value);
        }

        public DateTime? ThreadCreatedOn
        {
            get => _threadCreatedOn;
            set => SetProperty(ref _threadCreatedOn, value);
        }

        public int? ThreadCreatedByUserID
        {
            get => _threadCreatedByUserID;
            set => SetProperty(ref _threadCreatedByUserID, value);
        }

        public List<MessagingThreadItem> ThreadItems
        {
            get => _threadItems;
            set => SetProperty(ref _threadItems, value);
        }

        public List<MessagingThreadItem> ProcessedThreadItems
        {
            get => _processedThreadItems;
            set => SetProperty(ref _processedThreadItems, value);
        }

        public GetThreadItemsPagedParam GetThreadItemsPagedParam
        {
            get => _getThreadItemsPagedParam;
            set => SetProperty(ref _getThreadItemsPagedParam, value);
        }

        public GetLatestThreadItems GetLatestThreadItemsPaged
        {
            get => _getLatestThreadItemsPaged;
            set => SetProperty(ref _getLatestThreadItemsPaged, value);
        }

        public ObservableCollection<ChatPageCollectionViewModel> ListViewSource
        {
            get => _listViewSource;
            set => SetProperty(ref _listViewSource, value);
        }

        public bool ShowingPopup
        {
            get => _showingPopup;
            set => SetProperty(ref _showingPopup, value);
        }

        public bool UseLatestThreadItems
        {
            get => _useLatestThreadItems;
            set => SetProperty(ref _useLatestThreadItems, value);
        }

        public bool LoadMoreEventAttached
        {
            get => _loadMoreEventAttached;
            set => SetProperty(ref _loadMoreEventAttached, value);
        }

        public bool CanLoadMore { get; set; }
        public bool InitialJumpComplete { get; set; }

        /// <summary>
        /// Builds a fresh first-page request for the current ThreadID: MostRecentTicks is the tick
        /// count of a far-future date, a value later than any current timestamp, with PageSize 20
        /// and both CheckForNew and IncludeCallEvents turned on.
        /// </summary>
        public GetThreadItemsPagedParam DefaultPageParams()
        {
            return new GetThreadItemsPagedParam
            {
                MostRecentTicks = new DateTime(2100, 12, 1).Ticks,
                PageSize = PAGE_SIZE,
                ThreadID = ThreadID,
                CheckForNew = true,
                IncludeCallEvents = true
            };
        }

        /// <summary>
        /// Only ThreadID is set; every other field keeps its type default.
        /// </summary>
        public GetLatestThreadItems DefaultLatestParams()
        {
            return new GetLatestThreadItems
            {
                ThreadID = ThreadID
            };
        }

        /// <summary>
        /// Rebuilds ProcessedThreadItems from ThreadItems. Each item is copied, then each of its
        /// attachments becomes a separate Attachment entry that takes its ID, upload times, file
        /// name and deleted flag from the attachment and its case, thread, user and name from the
        /// parent item.
        /// </summary>
        public void ProcessThreadItems(bool insertAtTop = false)
        {
            // Clearing first keeps repeated calls from piling up entries from earlier runs.
            ProcessedThreadItems.Clear();

            foreach (var item in ThreadItems)
            {
                ProcessedThreadItems.Add(item);

                // Items with null Attachments add no extra entries, and an empty list adds none
                // either.
                if (item.Attachments != null)
                {
                    foreach (var attachment in item.Attachments)
                    {
                        // Attachments is null so the new entry is never expanded again, and
                        // AltEntryDateUtc is left unset, so it is null for every attachment entry.
                        var newItem = new MessagingThreadItem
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
                            IsBlobDeleted = attachment.IsBlobDeleted
                        };

                        ProcessedThreadItems.Add(newItem);
                    }
                }
            }

            // The second sort replaces the first as the main key; because LINQ ordering is stable,
            // it sorts by AltEntryDateUtc descending and keeps ascending EntryDateUtc among ties.
            // Null counts as the smallest value, so entries without an AltEntryDateUtc come after
            // those with one. For example, three entries with null AltEntryDateUtc at 10:00, 09:00
            // and 11:00 end up in the order 09:00, 10:00, 11:00.
            ProcessedThreadItems = ProcessedThreadItems
                .OrderBy(x => x.EntryDateUtc)
                .OrderByDescending(x => x.AltEntryDateUtc)
                .ToList();

            // Reversing gives the staging list in the order that repeated inserts at index 0 need
            // in order to rebuild ascending order above the existing rows.
            if (insertAtTop)
            {
                ProcessedThreadItems.Reverse();
            }
        }

        /// <summary>
        /// Maps every staged entry to a row and either appends it or inserts it at the top,
        /// skipping any whose ItemID is already in ListViewSource. The de-duplication scans the
        /// whole list for each entry, and highlightItemID passes through to the mapping so one
        /// Message row can be flagged.
        /// </summary>
        public void ProcessListViewModel(bool insertAtTop = false, Action<ChatPageCollectionViewModel> scrollToItem = null, int? highlightItemID = null)
        {
            try
            {
                // The first row is captured before any insert so it can serve as the scroll
                // anchor, keeping the rows already on screen in place while older ones appear
                // above them.
                var beforeItem = ListViewSource.Count > 0 ? ListViewSource[0] : null;

                foreach (var messagingThreadItem in ProcessedThreadItems)
                {
                    var listViewSourceItem = ProcessListViewSourceItem(messagingThreadItem, highlightItemID);

                    if (!ListViewSource.Any(x => x.ItemID == listViewSourceItem.ItemID))
                    {
                        if (insertAtTop)
                        {
                            // For example, with rows [5, 6] and staged entries reversed to [4, 3],
                            // inserting 4 gives [4, 5, 6] and inserting 3 gives [3, 4, 5, 6].
                            ListViewSource.Insert(0, listViewSourceItem);

                            if (beforeItem != null)
                            {
                                // Called after every insert with the same anchor row, not just
                                // once at the end.
                                scrollToItem?.Invoke(beforeItem);
                            }
                        }
                        else
                        {
                            ListViewSource.Add(listViewSourceItem);
                        }
                    }
                }

                // Sits inside the try, so an exception raised earlier leaves the staged entries in
                // place for the next call.
                ProcessedThreadItems.Clear();
            }
            catch (Exception ex)
            {
                // Errors are sent to Raygun and swallowed, so a caller cannot tell whether rows
                // were added.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Works like the insert-at-top path of ProcessListViewModel, but maps the rows on a
        /// background task and then inserts them on the caller's synchronization context. Each row
        /// goes in at index 0 in staging order, and no highlight ID is passed to the mapping.
        /// </summary>
        public void InsertListViewModel(Action<ChatPageCollectionViewModel> scrollToItem = null)
        {
            try
            {
                // Captured on the caller's thread before the background work starts; read inside
                // the task, it would belong to that task's thread.
                var uiContext = SynchronizationContext.Current;
                BackgroundTaskHelper.TryRun(async () =>
                {
                    var beforeItem = ListViewSource.Count > 0 ? ListViewSource[0] : null;
                    var itemsToInsert = new List<ChatPageCollectionViewModel>();
                    foreach (var messagingThreadItem in ProcessedThreadItems)
                    {
                        var listViewSourceItem = ProcessListViewSourceItem(messagingThreadItem);

                        itemsToInsert.Add(listViewSourceItem);
                    }
                    
                    // The staging list is cleared on the background thread before the rows are
                    // inserted, so the next batch can be staged while this one waits to be posted.
                    ProcessedThreadItems.Clear();

                    // This callback has its own try because it runs later on the UI context,
                    // outside the outer try.
                    SendOrPostCallback insertItems = _ =>
                    {
                        try
                        {
                    foreach (var processedItem in itemsToInsert)
                    {
                        if (!ListViewSource.Any(x => x.ItemID == processedItem.ItemID))
                        {
                            ListViewSource.Insert(0, processedItem);

                            if (beforeItem != null)
                            {
                                scrollToItem?.Invoke(beforeItem);
                            }
                        }
                    }
                        }
                        catch (Exception ex)
                        {
                            RaygunHelper.SendInBackground(ex);
                        }
                    };

                    if (uiContext != null)
                    {
                        // Posting queues the inserts, so ListViewSource may not have changed yet
                        // when this method returns.
                        uiContext.Post(insertItems, null);
                    }
                    else
                    {
                        // With no context to post to, the inserts run on the background thread
                        // itself.
                        insertItems(null);
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Maps one thread item to a row with App.Mapper and then sets its side and date text by
        /// ItemType. Most types go on the right when UserID equals AppSettings.UserID and on the
        /// left otherwise; Seen and Map use the opposite sides. Types that are not listed keep
        /// whatever the mapping produced.
        /// </summary>
        private ChatPageCollectionViewModel ProcessListViewSourceItem(MessagingThreadItem messagingThreadItem, int? HighlightItemID = null)
        {
            var chatPageCollectionViewModel = App.Mapper.Map<ChatPageCollectionViewModel>(messagingThreadItem);

            switch (chatPageCollectionViewModel.ItemType)
            {
                case ThreadItemType.Message:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Right : ListViewPosition.Left;
                    chatPageCollectionViewModel.DisplayDateTime = DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    chatPageCollectionViewModel.DisplayInitials = ALRITRA.Core.Helpers.CommonHelper.GetInitials(chatPageCollectionViewModel.Name);
                    // With no highlight ID, Highlight is left exactly as the mapping set it.
                    if (HighlightItemID != null)
                    {
                        chatPageCollectionViewModel.Highlight = chatPageCollectionViewModel.ItemID == HighlightItemID.Value;
                    }
                    break;
                // Attachment rows get only a side here; their date text is left as mapped.
                case ThreadItemType.Attachment:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Right : ListViewPosition.Left;
                    break;
                case ThreadItemType.PhoneCall:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Right : ListViewPosition.Left;
                    chatPageCollectionViewModel.DisplayDateTime = DateTimeHelper.UtcDateTimeToLocalDateCommaTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    break;
                case ThreadItemType.VideoCall:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Right : ListViewPosition.Left;
                    chatPageCollectionViewModel.DisplayDateTime = DateTimeHelper.UtcDateTimeToLocalDateCommaTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    break;
                case ThreadItemType.Voicemail:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Right : ListViewPosition.Left;
                    chatPageCollectionViewModel.DisplayDateTime = DateTimeHelper.UtcDateTimeToLocalDateCommaTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    break;
                case ThreadItemType.Seen:
                    // viewed is opposite of the other
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Left : ListViewPosition.Right;
                    // Left means the current user made the Seen entry. For example, if
                    // AppSettings.UserID is 7 and the entry's UserID is 7, the row goes left and
                    // reads "You viewed on …", while any other user's entry goes right with that
                    // user's first name.
                    if (chatPageCollectionViewModel.Position == ListViewPosition.Left)
                    {
                        chatPageCollectionViewModel.DisplayDateTime = "You viewed on " + DateTimeHelper.UtcDateTimeToLocalShortDatePattern(chatPageCollectionViewModel.EntryDateUtc) + " at " + DateTimeHelper.UtcDateTimeToLocalShortTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    }
                    else
                    {
                        chatPageCollectionViewModel.DisplayDateTime = NameHelper.GetFirstName(chatPageCollectionViewModel.Name) + " viewed on " + DateTimeHelper.UtcDateTimeToLocalShortDatePattern(chatPageCollectionViewModel.EntryDateUtc) + " at " +DateTimeHelper.UtcDateTimeToLocalShortTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    }
                    break;
                // Like Seen, the current user's Map entry goes on the left and reads "You
                // downloaded on …"; anyone else's goes on the right and starts with that person's
                // first name.
                case ThreadItemType.Map:
                    chatPageCollectionViewModel.Position = messagingThreadItem.UserID == AppSettings.UserID ? ListViewPosition.Left : ListViewPosition.Right;
                    chatPageCollectionViewModel.DisplayDateTime = messagingThreadItem.UserID == AppSettings.UserID ? "You downloaded on " + DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(chatPageCollectionViewModel.EntryDateUtc) : NameHelper.GetFirstName(chatPageCollectionViewModel.Name) + " downloaded on " + DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(chatPageCollectionViewModel.EntryDateUtc);
                    break;
            }

            return chatPageCollectionViewModel;
        }
    }
}
