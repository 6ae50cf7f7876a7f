/*
 * Shows the user's conversation threads as a paged, searchable list and opens a thread when a row
 * is tapped or when the page params name one. GetViewModelDataFromApi_Async,
 * UpdateViewModelDataFromApi_Async and ResetViewModelDataFromApi_Async differ only in how they set
 * paging before calling GetThreads_Async. That call leaves the raw page in ViewModel.Threads, and
 * ProcessViewModelData_Async moves it into the bound MessagingThreads collection and empties
 * Threads again. Search, lazy loading and the read state of a just-viewed thread all live in
 * view-model flags. The public setters and OnAppearing use those flags to decide, on return to
 * this page, whether to reload everything or only patch one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Communication.Calling;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Pages.Subscription;
using JaltaRix.Pages.Templates;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Messaging
{
    public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
    {
        /// <summary>
        /// Resolved in the constructor and used only by GetThreads_Async, for both the paged
        /// request and the search request.
        /// </summary>
        private readonly MessagingApiService _messagingApiService;
        /// <summary>
        /// Used by the create and settings taps to fetch missing user data before either popup
        /// opens.
        /// </summary>
        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// The conversations list. A thread named in the params is opened once the first page has
        /// loaded.
        /// </summary>
        public MessagesPage(MessagesPageParams messagesPageParams) : base(messagesPageParams)
        {
            // A failure anywhere in construction is reported and swallowed, so the page is still
            // created. In that case the services or controls may be left unset and no data load
            // starts.
            try
            {
                _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                // Runs before GetViewModelData so the named controls exist by the time the load's
                // results reach the view methods below.
                InitializeComponent();
                GetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region BaseMethodOverrides

        protected override void InitViewModel()
        {
            ViewModel = new MessagesPageViewModel();
        }

        /// <summary>
        /// The first load uses whatever paging state a new MessagesPageViewModel starts with.
        /// </summary>
        public override Task<bool> GetViewModelDataFromApi_Async()
        {
            return GetThreads_Async();
        }

        public override Task<bool> UpdateViewModelDataFromApi_Async()
        {
            // Load-more path: the next page number goes out with the request.
            ViewModel.SetNextPage();
            return GetThreads_Async();
        }

        /// <summary>
        /// Paging goes back to the first page before the fetch. The clear is only queued on the
        /// main thread, not awaited, and the request starts straight away.
        /// </summary>
        public override Task<bool> ResetViewModelDataFromApi_Async()
        {
            ViewModel.ResetPaging();

            Device.BeginInvokeOnMainThread(() =>
            {
                ViewModel.MessagingThreads.Clear();
            });

            return GetThreads_Async();
        }

        /// <summary>
        /// The rows are mapped from the API models to MessagesPageListViewModel one by one, so
        /// existing rows keep their state and only threads not yet listed are appended.
        /// </summary>
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // The rows are bound to the list, so they are changed on the main thread; a thread
                // already in the list (pages that overlap) is not added twice.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // The duplicate check scans the whole list for each incoming thread, matching
                    // on ThreadID only.
                    foreach (var thread in ViewModel.Threads)
                    {
                        if (ViewModel.MessagingThreads.Any(x => x.ThreadID == thread.ThreadID))
                            continue;

                        ViewModel.MessagingThreads.Add(App.Mapper.Map<MessagesPageListViewModel>(thread));
                    }
                });

                // A search answers in one list, and a page shorter than PAGE_SIZE is the last.
                MessagesCollectionView_SetLazyLoading(!ViewModel.SearchActive && ViewModel.Threads.Count >= MessagesPageViewModel.PAGE_SIZE);

                // Emptied only after its Count has been read for the lazy-loading decision above.
                // The next fetch then replaces it with a fresh page instead of adding to rows
                // already processed.
                ViewModel.Threads.Clear();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Called after each successful load or reset to turn spinners off and choose between the
        /// list and the empty-state panel.
        /// </summary>
        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            try
            {
                // The pull-to-refresh spinner is stopped on every load, not only on loads that
                // started from a pull.
                MessagesCollectionViewRefresher.IsRefreshing = false;

                // Bound once; later loads change the same collection in place.
                if (MessagesCollectionView.ItemsSource == null)
                {
                    MessagesCollectionView.ItemsSource = ViewModel.MessagingThreads;
                    // Runs only on the first bind. A later reset keeps ItemsSource set, so the
                    // thread from the params is opened once per page instance.
                    OpenThreadFromParams();
                }

                SetBillingIssueAlert();

                // The emptiness test reads the bound collection after processing. A search with no
                // hits therefore shows the search wording, and an empty plain list shows the
                // conversations wording.
                var isEmpty = ViewModel.MessagingThreads.Count == 0;
                EmptyMessageTitleLabel.Text = ViewModel.SearchActive ? "Search Results Empty" : "Conversations List Empty";
                EmptyMessageDescriptionLabel.Text = ViewModel.SearchActive
                    ? "No conversation or replies found that contain the search term."
                    : "Once you have created or received a conversation, it will show up here.";
                RefreshMessagesButton.IsVisible = false;
                EmptyMessage.IsVisible = isEmpty;
                MessagesCollectionView.IsVisible = !isEmpty;
                LoadingIndicator.IsVisible = false;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Shown when a fetch fails. The list is hidden even if rows were already loaded, and the
        /// retry button is the way back.
        /// </summary>
        public override void GetViewModelDataFromApiFailed_UI()
        {
            try
            {
                MessagesCollectionViewRefresher.IsRefreshing = false;
                LoadingIndicator.IsVisible = false;
                MessagesCollectionView.IsVisible = false;

                EmptyMessageTitleLabel.Text = "No Internet Connection";
                EmptyMessageDescriptionLabel.Text = "Unable to retrieve conversations. Please connect to the internet and try again.";
                RefreshMessagesButton.IsVisible = true;
                EmptyMessage.IsVisible = true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Runs each time the page comes back into view, for example on return from a conversation.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Runs before the reset check, so a newly created thread is inserted and the list
                // revealed first; if a reset follows, it clears that row with the rest.
                CheckForCreatedConversation();

                // Something changed while a conversation was open: the whole list reloads.
                if (ViewModel.ResetOnAppearing)
                {
                    // Both flags are cleared before the reload so the next appearance neither
                    // reloads again nor tries to patch a row.
                    ViewModel.ResetOnAppearing = false;
                    ViewModel.JustViewedThreadID = null;
                    ResetViewModelData();
                    return;
                }

                // The thread just read shows as read without a reload.
                if (ViewModel.JustViewedThreadID.HasValue)
                {
                    // The collection is copied to a List for FindIndex. The index is -1 when the
                    // thread is not among the loaded pages, and then nothing is patched.
                    var index = ViewModel.MessagingThreads.ToList().FindIndex(x => x.ThreadID == ViewModel.JustViewedThreadID.Value);
                    if (index >= 0 && ViewModel.MessagingThreads[index].IsNew)
                    {
                        var thread = ViewModel.MessagingThreads[index];
                        thread.IsNew = false;
                        // Replaced so the template selector picks the read template.
                        ViewModel.MessagingThreads[index] = thread;
                    }

                    // Cleared whether or not the row was found, so each viewed thread is handled
                    // on one appearance only.
                    ViewModel.JustViewedThreadID = null;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #region Called by ViewMessagePage

        /// <summary>
        /// Marks which thread was just opened, so OnAppearing can flip only that row to read
        /// instead of reloading.
        /// </summary>
        public void SetJustViewedThreadID(int threadID)
        {
            ViewModel.JustViewedThreadID = threadID;
        }

        public void ClearJustViewedThreadID()
        {
            ViewModel.JustViewedThreadID = null;
        }

        /// <summary>
        /// When true, the next OnAppearing reloads the whole list from the first page.
        /// </summary>
        public void SetResetOnAppearing(bool reset)
        {
            ViewModel.ResetOnAppearing = reset;
        }

        #endregion

        #region Data

        /// <summary>
        /// Returns true with ViewModel.Threads filled, or false on a failed result or an exception.
        /// ConfigureAwait(false) lets the code after the awaits run off the main thread, which is
        /// why processing marshals the list changes back.
        /// </summary>
        private async Task<bool> GetThreads_Async()
        {
            try
            {
                var result = ViewModel.SearchActive
                    ? await _messagingApiService.GetConversationsWithSearchTerm(ViewModel.SearchTerm).ConfigureAwait(false)
                    : await _messagingApiService.GetThreadsPagedAsync(ViewModel.GetThreadsPagedParam).ConfigureAwait(false);

                if (!result.Success)
                    return false;

                // A successful result with a null value becomes an empty list. Processing then
                // adds nothing and turns lazy loading off, because the count is below PAGE_SIZE.
                ViewModel.Threads = result.Value ?? new List<ALRITRA.Core.Models.Messaging.MessagingThread>();
                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// The full thread object wins over the bare ID. When only the ID is given, the subject
        /// passed on is null.
        /// </summary>
        private void OpenThreadFromParams()
        {
            // The sidebar passes either the thread itself or the ID of a thread it just created.
            var threadID = PageParams?.NavigateToThread?.ThreadID ?? PageParams?.NavigateToThreadItemID;
            if (!threadID.HasValue)
                return;

            var subject = PageParams.NavigateToThread?.Subject;
            // Posted to the main thread rather than awaited, so SetOrUpdateView_UI finishes laying
            // out the list before the push happens.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PushNavigationPage(new ViewMessagePage(new ViewMessagePageParams(this, threadID.Value, subject)));
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void SetBillingIssueAlert()
        {
            // When there is an active subscription, its HasBillingIssue decides, whether true or
            // false. Only when that value is null does the app-wide duplicate-subscription check
            // decide.
            var hasBillingIssue = UserData.ActiveSubscription?.HasBillingIssue;
            BillingIssueAlert.IsVisible = hasBillingIssue ?? App.GetDuplicateSubscriptionError() != DuplicateSubscriptionError.None;
        }

        /// <summary>
        /// CanLoadMore is set at once on the calling thread. Attaching or detaching the handler is
        /// queued on the main thread because it touches the control.
        /// </summary>
        private void MessagesCollectionView_SetLazyLoading(bool enabled)
        {
            ViewModel.CanLoadMore = enabled;

            Device.BeginInvokeOnMainThread(() =>
            {
                // The flag keeps the handler from being attached twice, which would load two pages
                // at each threshold.
                if (enabled && !ViewModel.LoadMoreEventAttached)
                {
                    MessagesCollectionView.RemainingItemsThresholdReached += MessagesCollectionView_RemainingItemsThresholdReached;
                    ViewModel.LoadMoreEventAttached = true;
                }
                else if (!enabled && ViewModel.LoadMoreEventAttached)
                {
                    MessagesCollectionView.RemainingItemsThresholdReached -= MessagesCollectionView_RemainingItemsThresholdReached;
                    ViewModel.LoadMoreEventAttached = false;
                }
            });
        }

        /// <summary>
        /// The threshold event may fire repeatedly while scrolling near the end; CanLoadMore makes
        /// only the first of them count.
        /// </summary>
        private void MessagesCollectionView_RemainingItemsThresholdReached(object sender, EventArgs e)
        {
            // Cleared before loading so repeated threshold events start one request only.
            if (!ViewModel.CanLoadMore)
                return;

            ViewModel.CanLoadMore = false;
            // CanLoadMore stays false until ProcessViewModelData_Async sees another full page and
            // sets it again. For a page size of 20, a reply of 20 re-enables loading and a reply
            // of 7 ends it.
            UpdateViewModelData();
        }

        /// <summary>
        /// Both turning search on and turning it off reload from the first page. Search sends the
        /// entry's current text as the term, and turning it off stores an empty term.
        /// </summary>
        private void ToggleSearchFiltering(bool searchEnabled)
        {
            ViewModel.SearchActive = searchEnabled;
            ViewModel.SearchTerm = searchEnabled ? SearchEntry.Text : string.Empty;
            ClearSearch.IsVisible = searchEnabled;

            ResetViewModelData();
        }

        #endregion

        #region Events

        /// <summary>
        /// The result of the data fetch is not checked here, unlike the settings tap; the create
        /// popup opens either way.
        /// </summary>
        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                await _userDataManager.FetchMissingDataAsync(true, false, false);
                ClearPopupLoadingSpinner();

                var popup = new CreateNewPopup(Navigation, true);
                // A video call page chosen in the popup is pushed from this page's navigation.
                popup.OpenVideoCallPage += OpenVideoCallPage;
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void OpenVideoCallPage(object sender, VideoCallPage page)
        {
            try
            {
                await PushNavigationPage(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The flag button belongs to the voice-message rows; MessagingApiService has no flag
        /// request, so a tap changes nothing.
        /// </summary>
        private void FlagMessage_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The empty panel is swapped for the loading indicator before the reset. A later success
        /// or failure callback sets both back.
        /// </summary>
        private void RefreshMessagesButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                EmptyMessage.IsVisible = false;
                LoadingIndicator.IsVisible = true;
                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Blank text turns search off instead of searching for an empty term.
                ToggleSearchFiltering(!string.IsNullOrWhiteSpace(SearchEntry.Text));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only an emptied field ends a search. Typing new text does not search until Completed
        /// fires.
        /// </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ClearSearch.IsVisible = !string.IsNullOrEmpty(e.NewTextValue);

                // Emptying the field ends an active search.
                if (string.IsNullOrEmpty(e.NewTextValue) && ViewModel.SearchActive)
                {
                    ToggleSearchFiltering(false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Setting Text also raises TextChanged, which may already have turned search off. The
        /// SearchActive check keeps the reload from running twice.
        /// </summary>
        private void SearchEntry_Clear(object sender, EventArgs e)
        {
            try
            {
                SearchEntry.Text = string.Empty;
                if (ViewModel.SearchActive)
                {
                    ToggleSearchFiltering(false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only a row of the list item type opens anything. A cleared selection arrives here as
        /// well, and it returns at the type check.
        /// </summary>
        private async void MessagesCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!(e.CurrentSelection?.FirstOrDefault() is MessagesPageListViewModel thread))
                    return;

                // Cleared so tapping the same row again opens it again.
                MessagesCollectionView.SelectedItem = null;

                await PushNavigationPage(new ViewMessagePage(new ViewMessagePageParams(this, thread.ThreadID, thread.Subject)));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void BottomNavigationBar_SettingsTapped(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");

                // The settings popup only opens when the co-parent data could be fetched.
                var hasCoparentInfo = await _userDataManager.FetchMissingDataAsync(true, false, false);

                ClearPopupLoadingSpinner();

                if (hasCoparentInfo)
                {
                    await ShowPopupPageAsync(new CommunicationSettingsPopup());
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Swaps the navigation root for the calls page instead of pushing, so there is no back
        /// step to this list.
        /// </summary>
        private void CallsNavigationButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                SetRootNavigationPage(new CallingPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The intro popup shows these steps in list order.
        /// </summary>
        private async void IntroModalButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                var steps = new List<IntroPopupStep>()
                {
                    new IntroPopupStep("cm_step_one.png", "Let us show you around.", "Securely message your co-parent using the My Conversations feature."),
                    new IntroPopupStep("cm_step_two.png", "My Conversations", "Messages sent through the app cannot be edited or deleted."),
                    new IntroPopupStep("cm_step_three.png", "Start a New Conversation", "To start a new conversation, choose the icon in the top right corner."),
                    new IntroPopupStep("cm_step_four.png", "Start a New Conversation", "Enter a Subject and a Message, then tap the Create Conversation button. This will start the new conversation."),
                    new IntroPopupStep("cm_step_five.png", "Add Attachments", "You can attach up to five files to any message by selecting the paperclip icon."),
                    new IntroPopupStep("cm_step_six.png", "View Timestamps", "Within a conversation, you can view sent and read timestamps on each message."),
                };

                await ShowPopupPageAsync(new IntroPopupPage(steps));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The red billing alert: two App Store subscriptions open the page that explains them;
        /// otherwise the store's own subscription management opens.
        /// </summary>
        private async void OpenDoubleSubscriptionPageAsync(object sender, EventArgs e)
        {
            try
            {
                // On iOS, the AppleApple duplicate error takes the explaining page. Any other iOS
                // case goes to App Store management, and every other platform goes to Google Play
                // management.
                if (Device.RuntimePlatform == Device.iOS
                    && App.GetDuplicateSubscriptionError() == DuplicateSubscriptionError.AppleApple)
                {
                    await PushNavigationPage(new DoubleAppleSubscriptionPage());
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    await PushNavigationPage(new ManageAppleSubscriptionPage(UserData.ActiveSubscription));
                }
                else
                {
                    await PushNavigationPage(new ManageGooglePlaySubscriptionPage(UserData.ActiveSubscription));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        /// <summary>
        /// Consumes ViewModel.NewThread when it is set. It reveals the list, puts the thread at the
        /// top and selects it.
        /// </summary>
        private void CheckForCreatedConversation()
        {
            try
            {
                if (ViewModel.NewThread is null)
                    return;

                // Needed when the list was empty before, because the empty-state panel would
                // otherwise hide the new row.
                if (!MessagesCollectionView.IsVisible)
                {
                    EmptyMessage.IsVisible = false;
                    MessagesCollectionView.IsVisible = true;
                }

                if (!string.IsNullOrEmpty(ViewModel.NewThread.Subject))
                {
                    // Index 0 puts the new thread at the top, and selecting element 0 selects the
                    // thread just inserted.
                    ViewModel.MessagingThreads.Insert(0, ViewModel.NewThread);
                    // Setting SelectedItem raises SelectionChanged. That handler opens the thread
                    // and clears the selection again.
                    MessagesCollectionView.SelectedItem = ViewModel.MessagingThreads[0];
                }

                // Cleared even when the subject is empty, so a thread is handled at most once; the
                // list is still revealed in that case.
                ViewModel.NewThread = null;
            }
            catch (System.Exception e)
            {
                // Errors are reported, not rethrown, so a failure here never breaks the page.
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
