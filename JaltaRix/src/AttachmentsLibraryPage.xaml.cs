/*
 * Shows a searchable list of attachments fetched from a server, and opens a chosen attachment
 * through a platform download service. The list is fetched when the page appears with nothing
 * loaded, and again on pull-to-refresh; each successful fetch replaces the whole collection in
 * _loadedAttachments. Search narrows the list by a case-insensitive file-name match only when the
 * entry is completed. IsSearchActive and ResultsFiltered record whether the search field is open
 * and whether a filter is applied, so refresh can reapply the filter and clear or cancel can
 * restore the full list. Exceptions caught in the fetch, refresh, tap and search-start handlers
 * are passed to RaygunHelper.SendInBackground.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaRix.Interfaces;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using ListView = Xamarin.Forms.ListView;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsLibraryPage : ContentPage
    {
        /// <summary>
        /// Set true when the search field is opened and false on cancel; refresh reapplies a filter
        /// only while this is true.
        /// </summary>
        public bool IsSearchActive { get; set; }
        /// <summary>
        /// Set true once SearchEntry_Completed applies a filter, and reset by clear or cancel.
        /// </summary>
        public bool ResultsFiltered { get; set; }

        /// <summary>
        /// Holds the full, unfiltered list that filtered views are built from. Each successful
        /// fetch replaces it with a new instance, so ItemsSource is reassigned after every
        /// replacement.
        /// </summary>
        private ObservableCollection<TPCaseAttachment> _loadedAttachments = new ObservableCollection<TPCaseAttachment>();

        public AttachmentsLibraryPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A fetch that failed or returned no items leaves the collection empty, so the next
            // appearance fetches again; a loaded list is kept when returning to the page.
            if (_loadedAttachments.Count == 0)
            {
                await FetchAttachmentsAsync();
            }
        }

        async void AttachmentsListView_OnRefreshingAsync(object sender, EventArgs e)
        {
            try
            {
                await FetchAttachmentsAsync();

                if (IsSearchActive
                    && ResultsFiltered
                    && !string.IsNullOrEmpty(SearchEntry.Text))
                {
                    // The fetch has just reset ItemsSource to the full list, so the filter is
                    // reapplied with the current entry text; for example "report" matches
                    // "Monthly_REPORT.pdf".
                    AttachmentsListView.ItemsSource = _loadedAttachments.Where(t =>
                        t.FileName.ToLower().Contains(SearchEntry.Text.ToLower()));
                }

                // FetchAttachmentsAsync catches its own exceptions, so the refresh indicator is
                // stopped here whether or not the fetch succeeded.
                if (sender is ListView listView)
                {
                    listView.EndRefresh();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async void AttachmentsListView_OnItemTappedAsync(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selectedAttachment = AttachmentsListView.SelectedItem;

                // If nothing is selected, att is null and the property access below throws; the
                // catch logs it.
                var att = (TPCaseAttachment)selectedAttachment;

                // Expired attachments are reported before the confirmation prompt, so no download
                // is attempted for them.
                if (att.IsBlobDeleted)
                {
                    await DisplayAlert("Attachment Expired", "Attachments uploaded before August 2016 are unavailable.", "OK");
                    return;
                }

                //Ask the user if they'd like to view the attachment.
                if (await UserDialogs.Instance.ConfirmAsync($"View attachment {att.FileName}?", "View Attachment", "View", "Cancel"))
                {
                    if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                    {
                        // The URL string returned in resp.Data is handed to the platform
                        // downloader.
                        var resp = await RestHelper.GetSasUrl(att.ItemID, AppSettings.AuthToken);
                        await DependencyService.Get<IAttachmentDownloader>().DownloadFileFromUrl(resp.Data);
                    }
                    else
                    {
                        await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Clearing the selection on every exit path, including the early return and
                // errors, lets the same row be tapped again.
                AttachmentsListView.SelectedItem = null;
            }
        }

        async System.Threading.Tasks.Task FetchAttachmentsAsync()
        {
            // Declared outside the try so the finally block can reach it; it stays null when
            // offline, so nothing is hidden then.
            IProgressDialog loadingDialog = null;
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    loadingDialog = UserDialogs.Instance.Loading("");

                    var resp = await RestHelper.GetAttachmentsLibResponse(AppSettings.AuthToken);

                    // A 403 arrives as a completed response, so it is checked before the transport
                    // status. Each failing branch hides the dialog before prompting and returns,
                    // leaving the previous list and ItemsSource untouched.
                    if (resp.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        //Signed out on server.
                        //Hide dialog and prompt user to sign in.
                        loadingDialog.Hide();
                        AppCommonHelper.SignOutPrompt();

                        return;
                    }
                    else if (resp.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        //Connectivity Error. Unable to finish request for whatever reason.
                        //Hide dialog and display connectivity error.
                        loadingDialog.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);

                        return;
                    }
                    else if (resp.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        //Server Error. Unable to fetch attachments.
                        loadingDialog.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");

                        return;
                    }

                    loadingDialog.Hide();

                    // resp.Data is copied into a new collection that replaces the old one, rather
                    // than updating the old one in place.
                    _loadedAttachments = new ObservableCollection<TPCaseAttachment>(resp.Data.ToList());
                    AttachmentsListView.ItemsSource = _loadedAttachments;

                    // Only one of the empty message and the list is visible at a time.
                    if (_loadedAttachments.Count == 0)
                    {
                        EmptyMessage.IsVisible = true;
                        AttachmentsListView.IsVisible = false;
                    }
                    else
                    {
                        EmptyMessage.IsVisible = false;
                        AttachmentsListView.IsVisible = true;
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Runs on every exit from the try, so Hide may be called a second time after a
                // branch above has already hidden the dialog.
                loadingDialog?.Hide();
            }
        }

        void StartSearch_OnClicked(object sender, EventArgs e)
        {
            try
            {
                SearchFieldGrid.IsVisible = true;
                IsSearchActive = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        void SearchEntry_TextChanged(System.Object sender, TextChangedEventArgs e)
        {
            // The clear button is shown only while the entry holds at least one character.
            if (e.NewTextValue.Length > 0)
            {
                ClearSearch.IsVisible = true;
            }
            else
            {
                ClearSearch.IsVisible = false;
            }
        }

        void SearchEntry_Completed(System.Object sender, EventArgs e)
        {
            // Whitespace-only text applies no filter and leaves ResultsFiltered unchanged.
            if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
            {
                AttachmentsListView.ItemsSource = _loadedAttachments.Where(t =>
                                                                t.FileName.ToLower().Contains(SearchEntry.Text.ToLower()));

                ResultsFiltered = true;
            }
        }

        void ClearSearchTapGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            // Restores the full list and empties the entry but keeps the search field open.
            AttachmentsListView.ItemsSource = _loadedAttachments;
            SearchEntry.Text = string.Empty;
            ResultsFiltered = false;
        }

        void CancelSearchTapGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            IsSearchActive = false;
            // Both branches hide the search field; only an applied filter causes the list to be
            // restored and the entry text cleared, so unsubmitted text stays in the entry.
            if (ResultsFiltered)
            {
                AttachmentsListView.ItemsSource = _loadedAttachments;
                SearchEntry.Text = string.Empty;
                ResultsFiltered = false;
                SearchFieldGrid.IsVisible = false;
            }
            else
            {
                SearchFieldGrid.IsVisible = false;
            }
        }
    }
}
