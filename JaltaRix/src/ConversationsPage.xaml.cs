/*
 * Shows the signed-in user's conversation threads as a list with paged loading, a search mode, a
 * new-conversation button and an unread-count badge. Three REST fetch paths fill the state: paged
 * fetches build the main list, single-thread fetches put one thread at the top, and search fetches
 * fill a separate result list. Every path ends in UpdateConversationListView, which picks the
 * search results or the main list by _searchActive and turns lazy loading off or on to match.
 * OnAppearing reacts to NewThread, JustViewedThreadID and NeedRefresh, which are public so other
 * code can set them before the page comes back into view.
 */
using Acr.UserDialogs;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Views;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Pages.Templates;
using Application = Xamarin.Forms.Application;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationsPage : ContentPage
    {
        /// <summary>
        /// Thread to show at the top on the next appearance; OnAppearing inserts and selects it,
        /// then clears it, so it is used once.
        /// </summary>
        public TPThread NewThread { get; set; }

        /// <summary>
        /// Id of a thread that was opened; on the next appearance its IsNew flag is cleared locally
        /// and the id is reset to null.
        /// </summary>
        public int? JustViewedThreadID { get; set; }

        /// <summary>
        /// When true, the next appearance resets paging and reloads page one, then clears the flag.
        /// </summary>
        public bool NeedRefresh { get; set; }

        /// <summary>
        /// True while search results, not the paged list, are shown. It also stops next-page loads
        /// and stops refresh from resetting paging.
        /// </summary>
        private bool _searchActive = false;

        /// <summary>
        /// Tracks whether ListView_LoadMoreCommand is attached, so enabling twice adds no second
        /// handler and disabling twice removes nothing.
        /// </summary>
        private bool _loadMoreEventAttached = false;
        /// <summary>
        /// Becomes false once a next-page request returns no rows; ResetLazyLoadingPaging sets it
        /// back to true.
        /// </summary>
        private bool _canLoadMore = true;

        /// <summary>
        /// Main list, newest reply first within each fetched page. The badge count is taken from
        /// this list.
        /// </summary>
        private List<TPThread> _conversations = new List<TPThread>();
        /// <summary>
        /// Page state for the main list; PageNumber grows by one on each next-page load.
        /// </summary>
        private GetThreadsPagedParam _getThreadsPagedParam;
        /// <summary>
        /// Results of the last successful search; shown only while _searchActive is true.
        /// </summary>
        private List<TPThread> _searchResults = new List<TPThread>();

        public ConversationsPage()
        {
            // InitializeComponent must run first, as the lines below use controls declared in the
            // XAML.
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            // Attached once here instead of in OnAppearing, so row taps are handled the whole life
            // of the page.
            ConversationsListView.ItemSelected += ConversationsListView_ItemSelected;
            _getThreadsPagedParam = GetDefaultPageParams();

            if (Device.RuntimePlatform == Device.Android)
            {
                SearchEntry.FontSize = 13;
            }

            // Tags error reports sent later from this page with the current user id.
            RaygunHelper.SetRaygunUser(AppSettings.UserID);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Subscriptions last only while the page is shown; OnDisappearing removes both, and
            // the next appearance adds them again. The message carries the id of the thread that
            // got a new message.
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewMessageReceived", async (sender, nThreadID) =>
            {
                await OnNewMessageReceived(sender, nThreadID);
            });

            MessagingCenter.Subscribe<Application, EventArgs>(Application.Current, "RefreshConversations", (sender, e) =>
            {
                ConversationsListView_OnRefreshingAsync(sender, e);
            });

            // Only the first appearance loads page one. A NewThread skips this load because it is
            // placed into the list below.
            if (_conversations.Count == 0 && NewThread == null)
            {
                await FetchConversationsAsync();
            }

            if (NewThread != null)
            {
                if (ConversationsListView.IsVisible == false)
                {
                    EmptyMessage.IsVisible = false;
                    ConversationsListView.IsVisible = true;
                }

                // The new thread goes first and is selected. The return below skips the refresh,
                // badge, Android registration and intro steps for this appearance.
                _conversations.Insert(0, NewThread);
                ConversationsListView.SelectedItem = _conversations[0];
                NewThread = null;
                UpdateConversationListView();
                return;
            }
            else if (JustViewedThreadID != null)
            {
                // Clearing IsNew here lowers the badge count below without asking the server
                // again. If the thread is not in the list, only the id is reset.
                var thread = _conversations.FirstOrDefault(t => t.ThreadID == JustViewedThreadID.Value);
                if (thread != null)
                {
                    thread.IsNew = false;
                }
                JustViewedThreadID = null;
                UpdateConversationListView();
            }

            if (NeedRefresh)
            {
                // Paging must be reset before the fetch, or the reload would use the page number
                // reached by lazy loading.
                ResetLazyLoadingPaging();
                await FetchConversationsAsync();
                NeedRefresh = false;
            }

            // Runs on every appearance that gets this far, so changes to IsNew, such as the one
            // above, reach the app badge.
            CountNewMessagesAndSetBadge();

            if (Device.RuntimePlatform == Device.Android)
            {
                // Started without awaiting, so the page does not wait for registration.
                Task.Run(() => HubRegistrationHelper.CheckAndRegister());
            }

            if (!AppSettings.HasViewedConversationsIntro)
            {
                // The flag is set after the popup push call returns, so the intro shows on each
                // appearance until that point is reached.
                await ShowIntroModal();
                AppSettings.HasViewedConversationsIntro = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewMessageReceived");
            MessagingCenter.Unsubscribe<Application, EventArgs>(Application.Current, "RefreshConversations");
        }

        private async Task OnNewMessageReceived(Application app, int nThreadID)
        {
            // The fetch runs on the main thread because it changes the list view and may show
            // alerts.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await FetchSingleConversationAsync(nThreadID);
            });
        }

        /// <summary>
        /// Pull-to-refresh handler, also run by the "RefreshConversations" message. A non-empty
        /// search term reruns the search; otherwise paging goes back to page one and the main list
        /// is replaced.
        /// </summary>
        private async void ConversationsListView_OnRefreshingAsync(object sender, EventArgs e)
        {
            try
            {
                if (_searchActive == true && !string.IsNullOrEmpty(SearchEntry.Text))
                {
                    await FetchConversationsWithSearchTermAsync();
                }
                else
                {
                    ResetLazyLoadingPaging();
                    await FetchConversationsAsync();
                }

                // Ends the list's refresh animation once the chosen fetch has finished.
                ConversationsListView.EndRefresh();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ConversationsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item; this
            // guard ends that second call.
            if (e.SelectedItem == null)
            {
                return;
            }

            try
            {
                var threadSelected = e.SelectedItem as TPThread;
                // Clearing the selection lets the same row be tapped again after returning from
                // the thread page.
                ConversationsListView.SelectedItem = null;
                await Navigation.PushAsync(new ViewConversationPage(this, threadSelected.ThreadID, threadSelected.Subject));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds a new ObservableCollection from the chosen list on each call, so changes to
        /// _conversations or _searchResults show up only when this is called again. With search
        /// active, lazy loading is off, so scrolling cannot append paged threads to the results. An
        /// empty list shows the empty message instead of the list.
        /// </summary>
        private void UpdateConversationListView()
        {
            try
            {
                if (_searchActive == true)
                {
                    if (_searchResults.Count == 0)
                    {
                        ShowEmptyView("Search Results Empty", "No conversation or replies found that contain the search term.");
                    }
                    else
                    {
                        ShowListView();
                        DisableListViewLazyLoading();
                    }

                    var observableResults = new ObservableCollection<TPThread>(_searchResults);
                    ConversationsListView.ItemsSource = observableResults;
                }
                else
                {
                    if (_conversations.Count == 0)
                    {
                        ShowEmptyView("Conversations List Empty", "Once you have created or received a conversation, it will show up here.");
                    }
                    else
                    {
                        ShowListView();
                        EnableListViewLazyLoading();
                    }

                    var observableConversations = new ObservableCollection<TPThread>(_conversations);
                    ConversationsListView.ItemsSource = observableConversations;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ShowListView()
        {
            ConversationsListView.IsVisible = true;
            EmptyMessage.IsVisible = false;
        }

        /// <summary>
        /// Shows the empty message with the given title and text and hides the list; ShowListView
        /// does the reverse.
        /// </summary>
        private void ShowEmptyView(string title, string description)
        {
            EmptyMessageTitleLabel.Text = title;
            EmptyMessageDescriptionLabel.Text = description;
            ConversationsListView.IsVisible = false;
            EmptyMessage.IsVisible = true;
        }

        /// <summary>
        /// With resetPage true, paging returns to page one before the handler is attached.
        /// </summary>
        private void EnableListViewLazyLoading(bool resetPage = false)
        {
            if (resetPage) { ResetLazyLoadingPaging(); }

            if (_loadMoreEventAttached == false)
            {
                ConversationsListView.LoadMoreCommand += ListView_LoadMoreCommand;
                _loadMoreEventAttached = true;
            }
        }

        private void DisableListViewLazyLoading()
        {
            if (_loadMoreEventAttached == true)
            {
                ConversationsListView.LoadMoreCommand -= ListView_LoadMoreCommand;
                _loadMoreEventAttached = false;
            }
        }

        private void ListView_LoadMoreCommand(object sender, EventArgs e)
        {
            // The event may not arrive on the main thread, so the next page is loaded there.
            Device.BeginInvokeOnMainThread(async () => { await ListView_LoadNextPage(); });
        }

        private async Task ListView_LoadNextPage()
        {
            // No paging while search results are shown, and none after an empty page has set
            // _canLoadMore to false.
            if (_searchActive == true) return;

            if (_canLoadMore)
            {
                await FetchConversationsAsync(true);
            }
        }

        private async void NewConversation_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android nothing happens if any modal page is already open, so a second
                    // tap does not stack a second new-conversation page.
                    if ((Navigation.ModalStack?.Count ?? 0) >= 1)
                    {
                        return;
                    }
                    // The page is passed to the new-conversation page, which gets a reference to
                    // this page and its public members.
                    await Navigation.PushModalAsync(NavigationPageHelper.Create(new AndroidNewConversationPage(this)));
                }
                else
                {
                    await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewConversationPage(this)));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With loadNextPage false, the fetched page replaces the main list; with true, the next
        /// page is requested and appended. The responses are checked in order: a Forbidden status
        /// brings up the sign-out prompt, an incomplete transfer shows a connection alert, and any
        /// other non-OK status shows a server error. Each of these returns without touching the
        /// list.
        /// </summary>
        private async Task FetchConversationsAsync(bool loadNextPage = false)
        {
            IProgressDialog dlgLoading = null;
            try
            {
                if (DependencyService.Get<JaltaRix.Interfaces.IConnectivity>().HasInternetAccess() == true)
                {
                    if (loadNextPage)
                    {
                        // The page number goes up before the request. Example: after the first
                        // page of 20, the next call asks for page 2.
                        _getThreadsPagedParam.PageNumber += 1;
                    }

                    IRestResponse<List<TPThread>> response = await RestHelper.GetThreadsPaged(_getThreadsPagedParam);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve conversations. Please try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    if (loadNextPage)
                    {
                        if (_canLoadMore)
                        {
                            // An empty next page marks the end: loading stops and the handler is
                            // detached, so later scrolling sends no more requests.
                            if (response.Data.Count == 0)
                            {
                                _canLoadMore = false;
                                DisableListViewLazyLoading();
                                return;
                            }
                            else
                            {
                                // The new page is sorted by LastReplyDate descending, and items
                                // equal to ones already held are dropped (by TPThread's equality).
                                // The result is added after the existing threads, so each page is
                                // sorted only within itself.
                                var newConversations = response.Data.ToList().OrderByDescending(e => e.LastReplyDate).Except(_conversations);
                                _conversations.AddRange(newConversations);
                            }
                        }
                    }
                    else
                    {
                        // A fresh load replaces the whole list, newest reply first.
                        _conversations = response.Data.OrderByDescending(e => e.LastReplyDate).ToList();
                    }

                    UpdateConversationListView();
                    CountNewMessagesAndSetBadge();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Unable to retrieve conversations. Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgLoading?.Hide();
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Asks for one thread by id: page 1 with a page size of 1, filtered by ThreadID. A null id
        /// returns before any request is made. The status checks match FetchConversationsAsync.
        /// </summary>
        private async Task FetchSingleConversationAsync(int? threadId = null)
        {
            IProgressDialog dlgLoading = null;
            try
            {
                if (DependencyService.Get<JaltaRix.Interfaces.IConnectivity>().HasInternetAccess() == true)
                {
                    if (threadId == null)
                    {
                        return;
                    }

                    var pageParam = new GetThreadsPagedParam
                    {
                        PageNumber = 1,
                        PageSize = 1,
                        ThreadID = threadId
                    };

                    var response = await RestHelper.GetThreadsPaged(pageParam);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve conversation. Please try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    var newConversations = response.Data.ToList();
                    var newThread = newConversations.FirstOrDefault();
                    // Any older copy of the thread is removed before inserting the fresh one at
                    // the top, so a thread with a new message appears once and moves to first
                    // place. If the response is empty, the list is left as it was.
                    if (newThread == null)
                    {
                        return;
                    }
                    _conversations.RemoveAll(x => x.ThreadID == newThread.ThreadID);
                    _conversations.Insert(0, newThread);

                    UpdateConversationListView();
                    CountNewMessagesAndSetBadge();

                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Unable to retrieve conversations. Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgLoading?.Hide();
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Runs a server search with the text from SearchEntry, showing a loading dialog unless
        /// bShowLoadingDialog is false. _searchActive is set and the results are replaced only
        /// after an OK response. On any failure the previous results and mode stay as they were.
        /// </summary>
        private async Task FetchConversationsWithSearchTermAsync(bool bShowLoadingDialog = true)
        {
            IProgressDialog dlgLoading = null;
            try
            {
                if (DependencyService.Get<JaltaRix.Interfaces.IConnectivity>().HasInternetAccess() == true)
                {
                    if (bShowLoadingDialog == true)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("");
                    }

                    var searchTerm = SearchEntry.Text;
                    // The term is wrapped in % on both sides before sending. Example: "rent"
                    // becomes "%rent%".
                    searchTerm = "%" + searchTerm + "%";
                    var response = await RestHelper.GetConversationsWithSearchTerm(AppSettings.AuthToken, searchTerm);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve conversations. Please try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();
                    _searchActive = true;
                    // Results are shown newest reply first, like the main list.
                    _searchResults = response.Data.ToList().OrderByDescending(e => e.LastReplyDate).ToList();
                    UpdateConversationListView();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Unable to retrieve conversations. Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgLoading?.Hide();
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Counts threads whose IsNew is true, sets the app badge to that count and stores it in
        /// AppSettings. Example: 5 threads, 2 of them new, gives a badge of 2 and a return value of
        /// 2. An empty or null list sets the badge to 0 and returns before the stored count is
        /// changed.
        /// </summary>
        private int CountNewMessagesAndSetBadge()
        {
            if (_conversations == null || _conversations.Count == 0)
            {
                BadgeHelper.SetAppBadgeValue(0);
                return 0;
            }

            var newMessageCount = 0;
            foreach (var thread in _conversations)
            {
                if (thread.IsNew)
                {
                    newMessageCount++;
                }
            }

            BadgeHelper.SetAppBadgeValue(newMessageCount);
            AppSettings.ConversationBadgeCount = newMessageCount;

            return newMessageCount;
        }

        /// <summary>
        /// Typing only shows the clear icon; the search itself runs on Completed. Emptying the
        /// entry leaves search mode and shows the main list again.
        /// </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue.Length > 0)
                {
                    ClearSearch.IsVisible = true;
                }
                else
                {
                    ClearSearch.IsVisible = false;
                    _searchActive = false;
                    UpdateConversationListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Text that is empty or only whitespace leaves search mode instead of searching.
        /// </summary>
        private async void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                {
                    _searchActive = true;
                    await FetchConversationsWithSearchTermAsync();
                }
                else
                {
                    _searchActive = false;
                    UpdateConversationListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Empties the entry, leaves search mode and shows the main list.
        /// </summary>
        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                SearchEntry.Text = "";
                _searchActive = false;
                UpdateConversationListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Goes back to page one with a fresh parameter object and allows more pages again. The
        /// lazy-loading handler is not attached here; UpdateConversationListView does that when the
        /// main list is shown.
        /// </summary>
        public void ResetLazyLoadingPaging()
        {
            try
            {
                _getThreadsPagedParam = GetDefaultPageParams();
                _canLoadMore = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns a new object on each call, so page increments on the stored parameters never
        /// carry over into a reset. The default is page 1 with 20 threads.
        /// </summary>
        public GetThreadsPagedParam GetDefaultPageParams()
        {
            return new GetThreadsPagedParam
            {
                PageNumber = 1,
                PageSize = 20
            };
        }

        /// <summary>
        /// Builds the six intro steps, each with an image, a title and a text, and pushes them as
        /// one popup page.
        /// </summary>
        private async Task ShowIntroModal()
        {
            var steps = new List<IntroPopupStep>()
            {
                new IntroPopupStep("cm_step_one.png", "Let us show you around.", "Securely message your co-parent using the My Conversations feature."),
                new IntroPopupStep("cm_step_two.png", "My Conversations", "Messages sent through DraneVel cannot be edited or deleted."),
                new IntroPopupStep("cm_step_three.png", "Start a New Conversation", "To start a new conversation, choose the icon in the top right corner."),
                new IntroPopupStep("cm_step_four.png", "Start a New Conversation", "Enter a Subject and a Message, then tap the Create Conversation button. This will start the new conversation."),
                new IntroPopupStep("cm_step_five.png", "Add Attachments", "You can attach up to five files to any message by selecting the paperclip icon."),
                new IntroPopupStep("cm_step_six.png", "View Timestamps", "Within a conversation, you can view sent and read timestamps on each message."),
            };

            var page = new IntroPopupPage(steps);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page);
        }

        private async void InfoButton_Tapped(object sender, EventArgs e)
        {
            // Shows the intro again on request; the viewed flag in AppSettings is left as it is.
            await ShowIntroModal();
        }
    }
}
