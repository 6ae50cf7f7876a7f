/*
 * Loads journal entries from the server, shows them in a list, filters them by text and opens them
 * for editing. FetchJournalEntriesAsync checks connectivity and calls RestHelper.GetJournalEntries
 * with the stored auth token. On success it replaces _entries and calls UpdateJournalPageListView,
 * which rebuilds the ListView from _entries or _searchResults depending on _searchActive. The
 * search handlers filter only the entries already held in memory and never call the server. Every
 * handler catches its own exceptions and passes them to RaygunHelper.SendInBackground instead of
 * rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Interfaces;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Models.Journal;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalPage : ContentPage
    {
        #region Properties

        public TPJournalEntry NewEntry { get; set; }
        /// <summary>
        /// Last list returned by a successful fetch. It is replaced as a whole rather than edited
        /// in place, and it is the source that searches filter.
        /// </summary>
        private List<TPJournalEntry> _entries = new List<TPJournalEntry>();
        /// <summary>
        /// Subset of _entries that matched the last completed search. It is displayed only while
        /// _searchActive is true.
        /// </summary>
        private List<TPJournalEntry> _searchResults = new List<TPJournalEntry>();
        /// <summary>
        /// Chooses which list UpdateJournalPageListView shows. It becomes true only when a search
        /// is completed with non-blank text, and is reset when the text is emptied or cleared.
        /// </summary>
        private bool _searchActive = false;

        #endregion

        #region Page Setup

        public JournalPage()
        {
            try
            {
                InitializeComponent();
                // Keeps page content inside the iOS safe area.
                On<iOS>().SetUseSafeArea(true);
                if (Device.RuntimePlatform == Device.Android)
                {
                    SearchEntry.FontSize = 13;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                #region Fetch Journal Entries

                // Fetches only while no entries are held, so returning to the page normally reuses
                // the cached list. An account with zero entries triggers a fetch on every
                // appearance.
                if (_entries.Count == 0)
                {
                    await FetchJournalEntriesAsync();
                }
                #endregion

                #region Subscribe to Update ListView Message
                // Removing any earlier subscription first stops repeated appearances from stacking
                // handlers, where each extra registration would cause another fetch per message.
                // Only messages sent by Application.Current are received, and the int argument is
                // ignored.
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateJournalListView");
                MessagingCenter.Subscribe<Application, int>(this, "UpdateJournalListView", async (sender, param) =>
                {
                    await FetchJournalEntriesAsync();
                }, Application.Current);
                #endregion
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #region Journal Editing
        private async void NewJournalEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The editor is opened without an entry. On return this list is not redrawn here;
                // it reloads through the message, pull-to-refresh or an empty _entries on
                // reappearing.
                await Navigation.PushAsync(new JournalEditorPage());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        #endregion

        #region Page Content

        private void UpdateJournalPageListView()
        {
            try
            {
                // Both branches follow the same steps: set the visibility of the empty message and
                // the list, then rebind the list to a fresh collection.
                if (!_searchActive)
                {
                    #region No Journal Entries
                    if (_entries.Count == 0)
                    {
                        // The welcome text appears only outside search mode when no entries are
                        // held.
                        EmptyMessageLabel.Text = "The DraneVel journal allows you to conveniently keep note of anything. Journal entries are personal. Create a new journal entry by tapping the create button on the top right.";
                        EmptyMessage.IsVisible = true;
                        WelcomeLabel.IsVisible = true;
                        JournalListView.IsVisible = false;
                    }
                    else
                    {
                        EmptyMessage.IsVisible = false;
                        JournalListView.IsVisible = true;
                    }
                    #endregion

                    #region Build ObservableCollection for ListView
                    List<TPDisplayEntry> displayEntries = new List<TPDisplayEntry>();

                    foreach (TPJournalEntry entry in _entries)
                    {
                        displayEntries.Add(new TPDisplayEntry(entry));
                    }

                    // A new collection is assigned each time, so the ListView rebinds completely
                    // instead of receiving item-by-item change notifications.
                    ObservableCollection<TPDisplayEntry> incidentViewModels = new ObservableCollection<TPDisplayEntry>(displayEntries);

                    JournalListView.ItemsSource = incidentViewModels;
                    #endregion
                }
                else
                {
                    #region No Search Results
                    // An empty search result hides the welcome label and the list and shows the
                    // "No search results." text instead.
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
                    #endregion

                    #region Build ObservableCollection for ListView
                    List<TPDisplayEntry> displayEntries = new List<TPDisplayEntry>();

                    foreach (TPJournalEntry entry in _searchResults)
                    {
                        displayEntries.Add(new TPDisplayEntry(entry));
                    }

                    ObservableCollection<TPDisplayEntry> incidentViewModels = new ObservableCollection<TPDisplayEntry>(displayEntries);

                    JournalListView.ItemsSource = incidentViewModels;
                    #endregion
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        private async void JournalListView_OnRefreshingAsync(object sender, EventArgs e)
        {
            try
            {
                // While searching, pull-to-refresh does not fetch, because the displayed results
                // would not be recomputed from new data anyway. EndRefresh still runs so the
                // refresh indicator stops.
                if (!_searchActive)
                {
                    await FetchJournalEntriesAsync();
                }
                JournalListView.EndRefresh();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        private async void JournalListView_OnItemTappedAsync(object sender, ItemTappedEventArgs e)
        {
            try
            {
                TPJournalEntry entry = e.Item as TPJournalEntry;

                await Navigation.PushAsync(new JournalEditorPage(entry));

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
            finally
            {
                // Clearing the selection in finally means the row is deselected and can be tapped
                // again, even if navigation threw.
                JournalListView.SelectedItem = null;
            }
        }
        #endregion

        #region Search

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Typing only shows the clear button; the filter runs on Completed. Emptying the
                // text leaves search mode and redraws the full list at once.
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
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                {
                    _searchActive = true;

                    // This is a case-insensitive substring match on Message, done by lower-casing
                    // both sides. For example, "Meet" matches "Team meeting notes". A new list is
                    // built, and _entries is left untouched.
                    _searchResults = _entries.Where(t => t.Message.ToLower().Contains(SearchEntry.Text.ToLower())).ToList();

                    UpdateJournalPageListView();
                }
                else
                {
                    // Blank or whitespace-only text is treated as no search, and the full list is
                    // shown.
                    _searchActive = false;
                    UpdateJournalPageListView();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Setting the text to empty also raises TextChanged, which resets the search
                // itself when the previous text was not empty. The next lines make sure the same
                // result happens in either case.
                SearchEntry.Text = "";

                _searchActive = false;

                UpdateJournalPageListView();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Async Tasks

        /// <summary>
        /// Responses are checked in order. A 403 triggers the sign-out prompt. A transport failure
        /// (ResponseStatus not Completed) shows the connection alert. Any other status that is not
        /// 200 shows the server error alert. In each failure case the previous _entries are kept
        /// and redrawn. When offline, only an alert is shown, and the list is not redrawn.
        /// </summary>
        private async Task FetchJournalEntriesAsync(bool showLoading = false)
        {
            IProgressDialog loadingDialog = null;

            try
            {
                IConnectivity connectivity = DependencyService.Get<IConnectivity>();

                if (connectivity.HasInternetAccess())
                {
                    if (showLoading)
                    {
                        // The loading dialog is shown only when a caller passes true; the calls in
                        // this page use the default of false.
                        loadingDialog = UserDialogs.Instance.Loading("");
                    }

                    var response = await RestHelper.GetJournalEntries(AppSettings.AuthToken);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // The dialog is hidden before each prompt so it does not cover it. The
                        // finally block calls Hide again on the same dialog.
                        loadingDialog?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        UpdateJournalPageListView();
                        return;
                    }
                    else if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        loadingDialog?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        UpdateJournalPageListView();
                        return;
                    }
                    else if (response.StatusCode != HttpStatusCode.OK)
                    {
                        loadingDialog?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");
                        UpdateJournalPageListView();
                        return;
                    }

                    loadingDialog?.Hide();

                    // If Data is null, ToList throws. The catch below reports the error, and
                    // _entries keeps its previous contents.
                    _entries = response.Data.ToList();

                    UpdateJournalPageListView();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
            finally
            {
                // Closes the dialog on every path, including when an exception was thrown.
                loadingDialog?.Hide();
            }
        }

        #endregion
    }
}
