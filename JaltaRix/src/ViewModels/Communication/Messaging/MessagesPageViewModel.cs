using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.Messaging;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Communication.Messaging
{
    /// <summary>
    /// State of the conversations list (MessagesPage): the page of threads just fetched, the rows
    /// bound to the list, paging, search, and the flags ViewMessagePage sets on its way back.
    /// </summary>
    public class MessagesPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Threads per page; a page shorter than this is the last one.
        /// </summary>
        public const int PAGE_SIZE = 20;

        private List<MessagingThread> _threads = new List<MessagingThread>();
        /// <summary>
        /// Only the page just fetched; the rows shown are in MessagingThreads.
        /// </summary>
        public List<MessagingThread> Threads { get => _threads; set => SetProperty(ref _threads, value); }

        private ObservableCollection<MessagesPageListViewModel> _messagingThreads = new ObservableCollection<MessagesPageListViewModel>();
        public ObservableCollection<MessagesPageListViewModel> MessagingThreads { get => _messagingThreads; set => SetProperty(ref _messagingThreads, value); }

        private MessagesPageListViewModel _newThread;
        /// <summary>
        /// A conversation just created from this page, put at the top of the list when the page
        /// appears again.
        /// </summary>
        public MessagesPageListViewModel NewThread { get => _newThread; set => SetProperty(ref _newThread, value); }

        private GetThreadsPagedParam _getThreadsPagedParam = DefaultPageParams();
        public GetThreadsPagedParam GetThreadsPagedParam { get => _getThreadsPagedParam; set => SetProperty(ref _getThreadsPagedParam, value); }

        private string _searchTerm = string.Empty;
        public string SearchTerm { get => _searchTerm; set => SetProperty(ref _searchTerm, value); }

        private bool _searchActive;
        public bool SearchActive { get => _searchActive; set => SetProperty(ref _searchActive, value); }

        public bool CanLoadMore { get; set; } = true;

        public bool LoadMoreEventAttached { get; set; }

        /// <summary>
        /// Set by ViewMessagePage when a message arrived for another thread or one was sent: the
        /// list reloads the next time this page appears.
        /// </summary>
        public bool ResetOnAppearing { get; set; }

        /// <summary>
        /// The thread the user has just read in ViewMessagePage; its row is shown as read when
        /// this page appears again.
        /// </summary>
        public int? JustViewedThreadID { get; set; }

        /// <summary>
        /// The first page is 1, not 0, and each page holds PAGE_SIZE threads.
        /// </summary>
        public static GetThreadsPagedParam DefaultPageParams()
        {
            return new GetThreadsPagedParam
            {
                PageNumber = 1,
                PageSize = PAGE_SIZE
            };
        }

        public void SetNextPage()
        {
            GetThreadsPagedParam.PageNumber += 1;
        }

        public void ResetPaging()
        {
            GetThreadsPagedParam = DefaultPageParams();
            CanLoadMore = true;
        }
    }
}
