/*
 * Shows the user's journal entries in a list, loads them from the journal API service and filters
 * them locally by search text. FetchJournalEntriesAsync replaces _entries and then calls
 * UpdateJournalPageListView. It runs on first appearance, on pull-to-refresh when no search is
 * active, and on each "UpdateJournalListView" message. UpdateJournalPageListView rebuilds the list
 * from _entries or _searchResults, chosen by _searchActive, and switches between the list and the
 * empty message. Every handler catches its own exceptions and reports them through RaygunHelper
 * instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Interfaces;
using JaltaRix.Models.Journal;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Journal;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalPage
    {
        /// <summary>
        /// Resolved in the constructor; if that call throws, InitializeComponent is skipped too and
        /// the exception is only reported.
        /// </summary>
        private readonly JournalApiService _journalApiService;
        public JournalEntry NewEntry { get; set; }

        /// <summary>
        /// Holds the result of the last successful fetch, replaced as a whole rather than merged.
        /// It starts empty, so the first OnAppearing fetches.
        /// </summary>
        private List<JournalEntry> _entries = new List<JournalEntry>();
        /// <summary>
        /// Filled only by SearchEntry_Completed, as a subset of whatever _entries held at that
        /// moment.
        /// </summary>
        private List<JournalEntry> _searchResults = new List<JournalEntry>();
        /// <summary>
        /// Chooses which list UpdateJournalPageListView shows and whether pull-to-refresh fetches.
        /// </summary>
        private bool _searchActive;

        public JournalPage() : base(true, false)
        {
            try
            {
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();

                InitializeComponent();

                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Fetches only while nothing is loaded, so returning to the page reuses the list.
                // If a fetch left it at zero entries, every appearance fetches again.
                if (_entries.Count == 0)
                {
                    await FetchJournalEntriesAsync();
                }

                // Unsubscribing first keeps repeated appearances from stacking handlers, each of
                // which would start its own fetch per message. The int payload is ignored.
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateJournalListView");
                MessagingCenter.Subscribe<Application, int>(this, "UpdateJournalListView", async (sender, param) =>
                {
                    await FetchJournalEntriesAsync();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void NewJournalEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await PushNavigationPage(new JournalEditorPage(), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void UpdateJournalPageListView()
        {
            try
            {
                if (!_searchActive)
                {
                    // With no entries and no search, the introductory text and WelcomeLabel are
                    // shown in place of the list.
                    if (_entries.Count == 0)
                    {
                        EmptyMessageLabel.Text = "The DraneVel Journal allows you to keep entirely private notes of anything you want " +
                                     "related to your co-parenting situation. Journal edit history will become a part of your Journal Record. " +
                                     "Tap the Create button in the top right to start a new journal entry.";

                        EmptyMessage.IsVisible = true;
                        WelcomeLabel.IsVisible = true;
                        JournalListView.IsVisible = false;
                    }
                    else
                    {
                        EmptyMessage.IsVisible = false;
                        JournalListView.IsVisible = true;
                    }

                    // A fresh ObservableCollection is assigned each time, so the whole list is
                    // rebound rather than updated item by item.
                    var newSource = new List<TPDisplayEntry>();

                    foreach (var entry in _entries)
                    {
                        newSource.Add(new TPDisplayEntry(entry));
                    }

                    var viewModelSource = new ObservableCollection<TPDisplayEntry>(newSource);
                    JournalListView.ItemsSource = viewModelSource;
                }
                else
                {
                    // An empty search hides WelcomeLabel so only "No search results." appears.
                    if (_searchResults.Count == 0)
                    {
                        WelcomeLabel.IsVisible = false;
                        EmptyMessageLabel.Text = "No search results.";

                        EmptyMessage.IsVisible = true;
                        JournalListView.IsVisible = false;
                    }
                    else
                    {
                        EmptyMessage.IsVisible = false;
                        JournalListView.IsVisible = true;
                    }

                    var newSource = new List<TPDisplayEntry>();

                    foreach (var entry in _searchResults)
                    {
                        newSource.Add(new TPDisplayEntry(entry));
                    }

                    var viewModelSource = new ObservableCollection<TPDisplayEntry>(newSource);
                    JournalListView.ItemsSource = viewModelSource;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void JournalListView_OnRefreshingAsync(object sender, EventArgs e)
        {
            try
            {
                // During a search, refresh does not fetch, so the filtered view stays as it is.
                // FetchJournalEntriesAsync catches its own exceptions, so EndRefresh is still
                // reached and the spinner stops.
                if (!_searchActive)
                {
                    await FetchJournalEntriesAsync();
                }

                JournalListView.EndRefresh();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void JournalListView_OnItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises this event again with a null item, and this
                // return ends that second call.
                if (e.SelectedItem == null) return;

                var selectedEntry = e.SelectedItem as JournalEntry;

                JournalListView.SelectedItem = null;

                await PushNavigationPage(new JournalEditorPage(selectedEntry), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Typing does not filter; results change only on Completed. Emptying the box drops
                // the search and shows all loaded entries.
                if (e.NewTextValue.Length > 0)
                {
                    ClearSearch.IsVisible = true;
                }
                else
                {
                    ClearSearch.IsVisible = false;

                    _searchActive = false;
                    UpdateJournalPageListView();
                }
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
                // Whitespace-only text counts as no search, for example "   " shows the full list.
                if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                {
                    _searchActive = true;

                    // Case-insensitive substring match on Message or Title over entries already
                    // loaded, with no server call. For example, "park" matches the title "Trip to
                    // the Park".
                    _searchResults = _entries.Where(x => x.Message.ToLower().Contains(SearchEntry.Text.ToLower()) || x.Title.ToLower().Contains(SearchEntry.Text.ToLower())).ToList();

                    UpdateJournalPageListView();
                }
                else
                {
                    _searchActive = false;
                    UpdateJournalPageListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The search state is reset here directly, so this path does not depend on
                // TextChanged running.
                SearchEntry.Text = "";

                _searchActive = false;
                UpdateJournalPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// showLoading adds a blocking progress dialog. Without it, only the page's
        /// LoadingIndicator reflects the load.
        /// </summary>
        private async Task FetchJournalEntriesAsync(bool showLoading = false)
        {
            IProgressDialog loadingDialog = null;

            try
            {
                // When offline, an alert is shown and _entries and the list are left untouched.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    if (showLoading)
                    {
                        loadingDialog = UserDialogs.Instance.Loading("");
                    }

                    var request = await _journalApiService.GetJournalEntriesAsync();
                    // Hidden once any response arrives, successful or not. It stays visible when
                    // offline or when the call throws.
                    LoadingIndicator.IsVisible = false;

                    // On failure, the existing _entries are kept and the list is rebuilt from
                    // them, so an empty list still shows its message.
                    if (!request.Success)
                    {
                        loadingDialog?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");
                        UpdateJournalPageListView();
                        return;
                    }

                    loadingDialog?.Hide();

                    // A successful fetch replaces all entries and drops any previous list.
                    _entries = request.Value.ToList();

                    UpdateJournalPageListView();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.",
                        "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Closes the dialog on every exit path, including when an exception skips the Hide
                // calls above.
                loadingDialog?.Hide();
            }
        }
    }
}
