/*
 * Shows a user's journal entries as a list, gated on first use by a welcome view whose Get Started
 * button records that the welcome was seen and starts the first load. Every load goes through
 * FetchJournalEntriesAsync, which fills ViewModel.Entries from the journal API. With a search
 * active, it fetches all entries and keeps those whose title or message contains the search text.
 * ProcessApiDataToCollectionViewModelData then maps Entries into CollectionViewSource, the list
 * bound to the collection view, and SetOrUpdatePage_UI switches between the list, the no-entries
 * view and the no-results label. The editor page is given this page, and the public
 * UpdateViewModel refetches and rebuilds the list outside the page-state flow.
 */
#nullable enable
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Journal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Journal
{
    public partial class JournalPage : BasePage<JournalPageViewModel>
    {
        /// <summary>
        /// Resolved from the app's service provider in the constructor; both
        /// FetchJournalEntriesAsync and UpdateViewModel read entries through it.
        /// </summary>
        private readonly JournalApiService _journalApiService;

        public JournalEntry NewEntry { get; set; }

        public JournalPage() : base(true, true, true)
        {
            // Any exception from service resolution or InitializeComponent is reported to Raygun
            // and swallowed, so constructing the page does not throw to its caller.
            try
            {
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();

                InitializeComponent();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void InitPage()
        {
            // Until the welcome has been viewed, the page only shows the welcome view and starts
            // no fetch; FeatureWelcomeView_OnGetStartedClicked performs the skipped steps later.
            if (!AppSettings.HasViewedJournalWelcome)
            {
                SetPageState(PageState.Welcome, true);
                return;
            }

            // The header action and info icons are turned on only past the welcome gate, matching
            // what the Get Started handler does.
            PageHeader.ActionIconsVisible = true;
            PageHeader.InfoIconIsVisible = true;

            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void OnAppearing()
        {
            try
            {
                // InitPage runs before base.OnAppearing and only while FirstOnAppearingComplete is
                // false.
                if (!FirstOnAppearingComplete)
                {
                    InitPage();
                }

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void InitViewModel()
        {
            ViewModel = new JournalPageViewModel();
        }

        /// <summary>
        /// The get, update and reset overrides all run the same fetch and turn any exception into a
        /// false result.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchJournalEntriesAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchJournalEntriesAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchJournalEntriesAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private void JournalHistorySearchBar_OnSearchComplete(string searchText)
        {
            // SearchActive is copied from the search bar before the reset, so the fetch it
            // triggers chooses between the filtered and unfiltered branches from the current
            // search.
            ViewModel.SearchActive = JournalHistorySearchBar.SearchActive;

            // Completing with empty text hides the no-results label before the reset reloads.
            if (string.IsNullOrEmpty(searchText))
            {
                NoResultsLabel.IsVisible = false;
            }

            ResetViewModelData();
        }

        private void JournalHistorySearchBar_OnSearchClear()
        {
            // Clearing the search returns to the full list, so the no-results label is hidden and
            // the data reloaded.
            ViewModel.SearchActive = JournalHistorySearchBar.SearchActive;
            NoResultsLabel.IsVisible = false;
            ResetViewModelData();
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                await ProcessOrUpdateCollectionViewModelData(isUpdate, isReset);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task ProcessOrUpdateCollectionViewModelData(bool isUpdate = false, bool isReset = false,
            bool insertAtTop = false)
        {
            try
            {
                // Updates and resets change the bound collection on the main thread; a reset
                // clears it first so the mapped entries replace the old rows instead of being
                // appended after them.
                if (isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        if (isReset)
                        {
                            ViewModel.CollectionViewSource.Clear();
                        }

                        ProcessApiDataToCollectionViewModelData(insertAtTop);
                    });

                    return;
                }

                // On the initial load the collection is filled on the calling thread with no
                // clearing.
                ProcessApiDataToCollectionViewModelData(insertAtTop);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ProcessApiDataToCollectionViewModelData(bool insertAtTop = false)
        {
            try
            {
                // Rows are added in Entries order, so search results appear newest first while the
                // unfiltered list keeps the order returned by the API. An exception part way
                // through leaves the rows already added in the list.
                foreach (var journalEntry in ViewModel.Entries)
                {
                    var entryCollectionObject = App.Mapper.Map<JournalCollectionViewModel>(journalEntry);              

                    ViewModel.CollectionViewSource.Add(entryCollectionObject);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Each of these state setters makes exactly one of the five views visible and hides the
        /// others.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;
            // Entering the welcome state also sets the video source on the welcome view.
            WelcomeView.SetVideoSource();
            FeatureView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Nothing is changed unless the page is in the loaded state.
                if (PageState != PageState.Loaded)
                {
                    return;
                }

                if (!isUpdate)
                {
                    // An empty list with no search means the user has no entries at all, so the
                    // no-entries view replaces the list and the search bar; an empty list during a
                    // search is shown by the no-results label further down.
                    if (ViewModel.CollectionViewSource.Count <= 0 && !ViewModel.SearchActive)
                    {
                        FeatureView.IsVisible = false;
                        JournalHistorySearchBar.IsVisible = false;
                        NoEntriesView.IsVisible = true;
                    }

                    // The collection view is bound to CollectionViewSource only once, on the first
                    // pass that finds it unbound.
                    if (JournalListCollectionView.ItemsSource == null)
                    {
                        JournalListCollectionView.ItemsSource = ViewModel.CollectionViewSource;
                    }

                    if (ViewModel.CollectionViewSource.Count > 0)
                    {
                        // For example, three rows give "Total: 3"; an empty list leaves the label
                        // blank.
                        EntriesCountLabel.Text =
                            $"Total: {ViewModel.CollectionViewSource.Count}";
                    }
                    else
                    {
                        EntriesCountLabel.Text = string.Empty;
                    }

                    // Pull-to-refresh is stopped on both initial and update passes.
                    JournalListViewRefresher.IsRefreshing = false;
                }
                else
                {
                    JournalListViewRefresher.IsRefreshing = false;
                }

                // A search with no matches shows the search text, overrides the count with "Total:
                // 0" and shows the no-results label.
                if (ViewModel.SearchActive
                    && ViewModel.CollectionViewSource.Count <= 0)
                {
                    SearchKeywordLabel.Text = JournalHistorySearchBar.SearchText ?? "";
                    EntriesCountLabel.Text = "Total: 0";
                    NoResultsLabel.IsVisible = true;
                }

                if (!ViewModel.SearchActive)
                {
                    SearchKeywordLabel.Text = string.Empty;
                    NoResultsLabel.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            // The flag is saved first so later appearances skip the welcome; both collections are
            // cleared so the first load starts from an empty list.
            AppSettings.HasViewedJournalWelcome = true;
            PageHeader.ActionIconsVisible = true;
            PageHeader.InfoIconIsVisible = true;
            ViewModel.Entries.Clear();
            ViewModel.CollectionViewSource.Clear();

            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }

        private async void NewEntryBtn_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The editor is given this page and no entry, for creating a new one.
                await PushSubPageAsync(
                    new JournalEditorPage(this)
                );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void JournalListView_SelectionChangedAsync(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises this handler again with an empty selection,
                // which returns here.
                if (e.CurrentSelection.Count == 0)
                    return;

                //Get the selected journal and map it to a journal Object
                var viewModel = e.CurrentSelection[0] as JournalCollectionViewModel;

                // Deselecting at once lets the same row be tapped again to reopen it.
                JournalListCollectionView.SelectedItem = null;

                // The selected row's fields are copied into a new JournalEntry, which is what the
                // editor takes for an existing entry.
                var auxObject = new JournalEntry()
                {
                    UserID = viewModel!.UserID,
                    AttachmentCount = viewModel.AttachmentCount,
                    CaseID = viewModel.CaseID,
                    Deleted = viewModel.Deleted,
                    Message = viewModel.Message,
                    ItemID = viewModel.ItemID,
                    CreatedWhen = viewModel.CreatedWhen,
                    Title = viewModel.Title
                };

                await PushSubPageAsync(new JournalEditorPage(auxObject, this));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<bool> FetchJournalEntriesAsync(bool showLoading = false)
        {
            IProgressDialog? loadingDialog = null;
            try
            {
                // Without internet access the user is alerted and the fetch returns false before
                // any request or loading dialog.
                if (!DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    await AlertHelper.DisplayAlertAsync(this,
                        "No Internet Connection",
                        "Please connect to the internet and try again.", "OK");
                    return false;
                }

                if (showLoading)
                {
                    loadingDialog = UserDialogs.Instance.Loading("");
                }

                // With no active search the full list is reloaded from the server; with an active
                // search the full list is fetched and then filtered below.
                if (!ViewModel.SearchActive)
                {
                    // Entries are cleared before the request, so a failed request leaves them
                    // empty.
                    ViewModel.Entries.Clear();
                    var getJournalEntryResult = await _journalApiService.GetJournalEntriesAsync();

                    NoResultsLabel.IsVisible = false;

                    if (!getJournalEntryResult.Success)
                    {
                        loadingDialog?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error",
                            "Unable to fetch attachments. Please try again.", "OK");
                        return false;
                    }

                    loadingDialog?.Hide();

                    // Success is known to be true at this point, so a completed unfiltered fetch
                    // returns true.
                    ViewModel.Entries.AddRange(
                        getJournalEntryResult.Value.ToList());

                    return getJournalEntryResult.Success;
                }

                var searchTerm = JournalHistorySearchBar.SearchText;
                // Search filters the full list from the server, so each search starts from all
                // entries rather than from the previous results.
                // A null Message or Title throws here and the fetch returns false.
                var searchSourceResult = await _journalApiService.GetJournalEntriesAsync();
                if (!searchSourceResult.Success)
                {
                    return false;
                }

                // Matching is a case-insensitive substring test on message or title; for example,
                // the search text "Visit" matches a title "visit notes" because both sides are
                // lowered first.
                var searchResults = searchSourceResult.Value.Where(t =>
                    t.Message.ToLower().Contains(searchTerm!.ToLower()) ||
                    t.Title.ToLower().Contains(searchTerm!.ToLower())).ToList();

                // Entries are cleared only after the request succeeds, so a failed search request
                // keeps the previous entries.
                ViewModel.Entries.Clear();

                if (searchResults.Count <= 0)
                {
                    // With no matches the keyword label and no-results label are updated on the
                    // main thread, and Entries stays empty.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SearchKeywordLabel.Text = JournalHistorySearchBar.SearchText ?? "";
                        NoResultsLabel.IsVisible = true;
                    });
                }
                else
                {
                    NoResultsLabel.IsVisible = false;
                    // Matches are sorted by CreatedWhen, newest first.
                    ViewModel.Entries.AddRange(
                        searchResults.OrderByDescending(e => e.CreatedWhen)
                            .ToList());
                }

                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
            finally
            {
                // The dialog, if one was created, is hidden whichever way the method exits.
                loadingDialog?.Hide();
            }
        }

        /// <summary>
        /// Rebuilds both collections from a fresh API call without going through the page states,
        /// then sets the visible views itself.
        /// </summary>
        public async void UpdateViewModel()
        {
            try
            {
                ViewModel.Entries.Clear();
                ViewModel.CollectionViewSource.Clear();
                var attachmentsResult = await _journalApiService.GetJournalEntriesAsync();
                ViewModel.Entries.AddRange(
                    attachmentsResult.Value.ToList());

                // Mapping rows and changing views happen on the main thread because they touch the
                // bound collection and the controls.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var journalEntry in ViewModel.Entries)
                    {
                        var entryCollectionObject =
                            App.Mapper.Map<JournalCollectionViewModel>(journalEntry);
                       
                        ViewModel.CollectionViewSource.Add(entryCollectionObject);
                    }

                    // An empty result shows the no-entries view, hides the list and search bar,
                    // and blanks the count.
                    if (ViewModel.CollectionViewSource.Count <= 0)
                    {
                        JournalHistorySearchBar.IsVisible = false;
                        FeatureView.IsVisible = false;
                        NoEntriesView.IsVisible = true;
                        EntriesCountLabel.Text = string.Empty;
                    }
                    else
                    {
                        // A non-empty list is scrolled to its first row without animation and
                        // shown with its count, for example "Total: 5" for five rows.
                        JournalListCollectionView.ScrollTo(0, position: ScrollToPosition.Start, animate: false);
                        JournalHistorySearchBar.IsVisible = true;
                        FeatureView.IsVisible = true;
                        NoEntriesView.IsVisible = false;
                        EntriesCountLabel.Text =
                            $"Total: {ViewModel.CollectionViewSource.Count}";
                    }
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            // The info icon opens the journal info popup.
            await ShowPopupPageAsync(new JournalInfoPopup());
        }
    }
}
