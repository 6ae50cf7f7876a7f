/*
 * Holds the state of a conversation history page in two parallel modes, browsing and searching.
 * Each mode has its own paged request, list of API models, observable collection of rows and
 * load-more flag, and SearchActive records which mode is in use. Both requests start at page 1
 * with PAGE_SIZE and PREVIEW_LENGTH, and ResetRequestParameters puts them back there.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    public class MessagingHistoryPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// These are mutable statics read whenever a request object is created, so changing them
        /// affects only requests built afterwards, through construction or ResetRequestParameters,
        /// and not the ones already held.
        /// </summary>
        public static int PAGE_SIZE = 25;
        public static int PREVIEW_LENGTH = 50;

        private MessagingThread _newThread;
        private int? _justViewedThreadID;
        /// <summary>
        /// Starts true, while the other flags start false.
        /// </summary>
        private bool _canLoadMore = true;

        /// <summary>
        /// These initial values match ResetRequestParameters; if one changes, the other must change
        /// too or the first load and later loads will page differently.
        /// </summary>
        private GetConversationsPagedRequest _getThreadsPagedParam = new GetConversationsPagedRequest { PageNumber = 1, PageSize = PAGE_SIZE, PreviewLength = PREVIEW_LENGTH };
        private SearchConversationsPagedRequest _searchConversationsPagedParam = new SearchConversationsPagedRequest { PageNumber = 1, PageSize = PAGE_SIZE, PreviewLength = PREVIEW_LENGTH };

        private List<MessagingThread> _apiMessagingThreads = new List<MessagingThread>();
        private List<ConversationSearchResult> _apiSearchResults = new List<ConversationSearchResult>();

        private ObservableCollection<MessagingHistoryCollectionViewModel> _collectionViewSource = new ObservableCollection<MessagingHistoryCollectionViewModel>();
        private ObservableCollection<MessagingSearchCollectionViewModel> _searchCollectionViewSource = new ObservableCollection<MessagingSearchCollectionViewModel>();
        private bool _searchActive;
        private bool _loadMoreEventAttached;
        private bool _searchLoadMoreEventAttached;

        /// <summary>
        /// The HasViewedMessagesWelcome setting is read once, when the view model is constructed,
        /// and handed to the base class.
        /// </summary>
        public MessagingHistoryPageViewModel() : base(Data.AppSettings.HasViewedMessagesWelcome)
        {
        }

        public MessagingThread NewThread
        {
            get => _newThread;
            set => SetProperty(ref _newThread, value);
        }

        public int? JustViewedThreadID
        {
            get => _justViewedThreadID;
            set => SetProperty(ref _justViewedThreadID, value);
        }

        public bool CanLoadMore
        {
            get => _canLoadMore;
            set => SetProperty(ref _canLoadMore, value);
        }

        public bool SearchActive
        {
            get => _searchActive;
            set => SetProperty(ref _searchActive, value);
        }
        public bool LoadMoreEventAttached
        {
            get => _loadMoreEventAttached;
            set => SetProperty(ref _loadMoreEventAttached, value);
        }
        public bool SearchLoadMoreEventAttached
        {
            get => _searchLoadMoreEventAttached;
            set => SetProperty(ref _searchLoadMoreEventAttached, value);
        }
        public bool ResetOnAppearing { get; set; }

        public GetConversationsPagedRequest GetThreadsPagedParam
        {
            get => _getThreadsPagedParam;
            set => SetProperty(ref _getThreadsPagedParam, value);
        }

        public SearchConversationsPagedRequest SearchConversationsPagedParam
        {
            get => _searchConversationsPagedParam;
            set => SetProperty(ref _searchConversationsPagedParam, value);
        }

        public List<MessagingThread> ApiMessagingThreads
        {
            get => _apiMessagingThreads;
            set => SetProperty(ref _apiMessagingThreads, value);
        }

        public List<ConversationSearchResult> ApiSearchResults
        {
            get => _apiSearchResults;
            set => SetProperty(ref _apiSearchResults, value);
        }

        public ObservableCollection<MessagingHistoryCollectionViewModel> CollectionViewSource
        {
            get => _collectionViewSource;
            set => SetProperty(ref _collectionViewSource, value);
        }

        public ObservableCollection<MessagingSearchCollectionViewModel> SearchCollectionViewSource
        {
            get => _searchCollectionViewSource;
            set => SetProperty(ref _searchCollectionViewSource, value);
        }

        /// <summary>
        /// Swaps in new request objects at page 1 instead of editing the old ones, so fields set on
        /// the old requests do not carry over and anyone still holding an old object keeps its page
        /// number. Both assignments go through SetProperty.
        /// </summary>
        public void ResetRequestParameters()
        {
            SearchConversationsPagedParam = new SearchConversationsPagedRequest { PageNumber = 1, PageSize = PAGE_SIZE, PreviewLength = PREVIEW_LENGTH };
            GetThreadsPagedParam = new GetConversationsPagedRequest { PageNumber = 1, PageSize = PAGE_SIZE, PreviewLength = PREVIEW_LENGTH };
        }
    }
}
