/*
 * Shows one message thread as a chat screen, loads its items from the server page by page and
 * sends replies with phone or vault attachments. The first page is the newest items and comes from
 * FetchThreadItemsPagedAsync without loadNextPage. Pulling the list down loads older pages, which
 * are merged into _threadItems, deduplicated and re-sorted by UpdateConversationListView. Sending
 * a reply, confirming a manual refresh, or accepting a new-message prompt resets the paging
 * parameters and reloads the first page. The parent ConversationsPage is told which thread was
 * just viewed, or that it needs a refresh, through JustViewedThreadID and NeedRefresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PrideTor;
using PrideTor.SelmeVan;
using PrideTor.v3;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using ALRITRA.Core.Models.Messaging;
using JaltaRix.Models.Attachments;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewConversationPage : ContentPage
    {
        /// <summary>
        /// Master list of everything shown, with attachments flattened into rows of their own;
        /// UpdateConversationListView re-sorts it ascending by EntryDateUtc, so its first element
        /// is the oldest loaded item.
        /// </summary>
        private List<ThreadItem> _threadItems = new List<ThreadItem>();
        /// <summary>
        /// Server ID of the thread on screen; push notifications are compared against it to decide
        /// whether they concern this page.
        /// </summary>
        private int _threadID;
        /// <summary>
        /// Set while the new-message confirmation is open so later notifications are ignored
        /// instead of stacking more dialogs.
        /// </summary>
        private bool _showingPopup = false;

        /// <summary>
        /// Tracks whether ListView_LoadMoreCommand is subscribed to Refreshing, so enabling or
        /// disabling lazy loading twice never adds or removes the handler more than once.
        /// </summary>
        private bool _loadMoreEventAttached;
        private ConversationsPage _parentPage;
        /// <summary>
        /// Attachments picked on the device and waiting to be uploaded with the next reply;
        /// replaced by Page_OnPassAttachments and cleared after sending.
        /// </summary>
        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        private List<TPVaultItem> _vaultAttachments = new List<TPVaultItem>();
        /// <summary>
        /// Turns false once an older page comes back empty, which stops further paging until a
        /// first-page reload sets it back to true.
        /// </summary>
        private bool _canLoadMore = true;

        /// <summary>
        /// Request state shared across page loads; its MostRecent and CheckForNew are overwritten
        /// when older pages are fetched, so callers reset it with GetDefaultPageParams before any
        /// first-page load.
        /// </summary>
        private GetThreadItemsPagedParam _getThreadItemsPagedParam = new GetThreadItemsPagedParam();

        /// <summary>
        /// Stores the parent list page and thread ID and prepares first-page parameters; no data is
        /// fetched here, the first fetch happens in OnAppearing.
        /// </summary>
        public ViewConversationPage(ConversationsPage parent, int threadID, string threadSubject)
        {
            try
            {
                InitializeComponent();
                // Resize mode makes the Android window shrink when the keyboard opens, so the chat
                // box stays above it rather than being covered.
                Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize); //Android 
                Title = threadSubject;
                _parentPage = parent;
                _threadID = threadID;

                _getThreadItemsPagedParam = GetDefaultPageParams(threadID);
            }
            catch (Exception ex)
            {
                // A failure during setup is only reported, so the page can still be shown in a
                // partly initialised state.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Subscribes to new-message notifications for as long as the page is visible and loads the
        /// first page only when nothing is loaded yet.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The subscription is keyed by the "NewMessageReceived" message on the application
                // object; OnDisappearing removes it, so a hidden page never reacts to
                // notifications.
                MessagingCenter.Subscribe<global::Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewMessageReceived", async (sender, nThreadID) =>
                {
                    // The handler can run off the UI thread, while OnNewMessageReceived shows
                    // dialogs and touches the list view, so it is marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await OnNewMessageReceived(sender, nThreadID);
                    });

                });

                // Bottom padding equal to the chat box height keeps the last messages from being
                // hidden behind the input area.
                ChatLog.Padding = new Thickness(0, 0, 0, ChatBox.Height);

                // Later appearances keep the loaded list instead of refetching it; if the first
                // fetch failed, for example with no internet, the list is still empty and the next
                // appearance tries again.
                if (_threadItems.Count == 0)
                {
                    await FetchThreadItemsPagedAsync();
                    // Tells the parent list which thread was just opened; the parent field is
                    // checked for null only here.
                    if (_parentPage != null)
                        _parentPage.JustViewedThreadID = _threadID;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Removes the notification subscription made in OnAppearing so that each visible period
        /// holds exactly one subscription.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                MessagingCenter.Unsubscribe<global::Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current, "NewMessageReceived");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reacts to a push for any thread: for this thread it asks whether to reload now, and for
        /// another thread it only marks the parent list for refresh.
        /// </summary>
        private async Task OnNewMessageReceived(global::Xamarin.Forms.Application app, int nThreadID)
        {
            try
            {
                if (_showingPopup)
                    return;

                // Only a message for this thread gets the prompt; in both outcomes _showingPopup
                // is cleared before anything else is awaited.
                if (nThreadID == _threadID)
                {
                    _showingPopup = true;
                    var result = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("A new message was received for this conversation.", "New Message", "View Now", "Cancel");
                    if (result)
                    {
                        _showingPopup = false;
                        // Accepting starts a first-page reload: fresh parameters, paging
                        // re-enabled and a full list replacement that scrolls to the newest item.
                        _getThreadItemsPagedParam = GetDefaultPageParams(_threadID);
                        _canLoadMore = true;
                        await FetchThreadItemsPagedAsync(false);

                        _parentPage.JustViewedThreadID = _threadID;
                    }
                    else
                    {
                        _showingPopup = false;

                        // Declining clears the just-viewed marker and asks the parent to refresh,
                        // so the conversation list can show the thread's unread state.
                        _parentPage.JustViewedThreadID = null;
                        _parentPage.NeedRefresh = true;
                    }
                }
                else
                {
                    _parentPage.NeedRefresh = true;
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert(
                   "Unexpected Error",
                   "Unexpected Error while receiving a new message. Our support team has been notified.",
                   "OK");
            }
        }

        /// <summary>
        /// Adds one item to the open thread when a view event names it: the item is fetched by ID
        /// and appended without reloading the page, and any failed or non-OK response is dropped
        /// silently.
        /// </summary>
        private async Task OnNewViewEventReceived(global::Xamarin.Forms.Application app, Classes.PushParams.NewViewEventParam newParam)
        {
            try
            {
                if (_showingPopup)
                    return;

                if (newParam.ThreadID == _threadID && DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var response = await RestHelper.GetThreadViewItemAsync(newParam.ItemID);
                    if (response.ResponseStatus != RestSharp.ResponseStatus.Completed) return;
                    if (response.StatusCode != HttpStatusCode.OK) return;
                    var newThreadItem = response.Data;
                    // Deduplication by ItemID and ItemType keeps an item that is already loaded
                    // from appearing twice.
                    SafeAddThreadItem(newThreadItem);
                    // A false fullRefresh re-sorts and rebinds the list without scrolling to the
                    // bottom.
                    UpdateConversationListView(false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert(
                   "Unexpected Error",
                   "Unexpected Error while receiving a new message. Our support team has been notified.",
                   "OK");
            }

        }

        #region "Attachments Events"
        /// <summary>
        /// Receives the selections from the attachments page and replaces both pending lists, so
        /// the page's latest selection wins rather than being appended.
        /// </summary>
        private void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e != null)
                {
                    // The attachments page raises the event with a plain EventArgs type; the cast
                    // reaches the derived type and throws if a different type is
                    // passed, which the catch reports.
                    var args = (AttachmentsPickedEventArgs)e;

                    if (args != null)
                        if (args.Attachments != null)
                        {
                            // The list from the event is kept as given, so the attachments page
                            // and this page may share the same list object.
                            _phoneAttachments = args.Attachments;
                            // The badge always shows the sum of both pending lists, recomputed
                            // whenever either list is replaced.
                            SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                        }
                    if (args != null)
                        if (args.VaultAttachments != null)
                        {
                            _vaultAttachments = args.VaultAttachments;
                            SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                        }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }
        #endregion

        #region "Lazy Loading for ListView"
        /// <summary>
        /// Reuses the list view's pull-to-refresh gesture as a load-older-messages trigger; called
        /// after every first-page load.
        /// </summary>
        private void EnableListViewLazyLoading()
        {
            if (_loadMoreEventAttached == false)
            {
                ThreadItemsListView.IsPullToRefreshEnabled = true;
                ThreadItemsListView.Refreshing += ListView_LoadMoreCommand;
                _loadMoreEventAttached = true;
            }
        }
        /// <summary>
        /// Called when an older page comes back empty; it also turns the pull gesture off so the
        /// user can't trigger pointless requests.
        /// </summary>
        private void DisableListViewLazyLoading()
        {
            if (_loadMoreEventAttached == true)
            {
                ThreadItemsListView.Refreshing -= ListView_LoadMoreCommand;
                _loadMoreEventAttached = false;
                ThreadItemsListView.IsPullToRefreshEnabled = false;
            }
        }
        /// <summary>
        /// Refreshing is raised as a plain event, so the async load is queued on the main thread
        /// and not awaited here.
        /// </summary>
        private void ListView_LoadMoreCommand(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ListView_LoadNextPage();
            });

        }
        /// <summary>
        /// The refresh spinner is ended whether or not a page was fetched, so it never stays
        /// spinning once paging has stopped.
        /// </summary>
        private async Task ListView_LoadNextPage()
        {
            if (_canLoadMore == true)
            {
                await FetchThreadItemsPagedAsync(true);
            }
            ThreadItemsListView.EndRefresh();
        }
        #endregion

        /// <summary>
        /// Re-sorts the master list by UTC entry date and binds a new ObservableCollection copy, so
        /// every update rebuilds the bound collection instead of changing it in place.
        /// </summary>
        private void UpdateConversationListView(bool fullRefresh, int? jumpToIndex = null)
        {
            try
            {
                _threadItems = _threadItems.OrderBy(x => x.EntryDateUtc).ToList();
                var allItems = new ObservableCollection<ThreadItem>(_threadItems);
                ThreadItemsListView.ItemsSource = allItems;

                // A full refresh scrolls to the newest item, which is last after the ascending
                // sort.
                if (fullRefresh && allItems.Count > 0)
                {
                    ThreadItemsListView.ScrollTo(allItems.LastOrDefault(), ScrollToPosition.Start, false);
                }
                // jumpToIndex is the number of items the server returned for an older page; with
                // 15 items returned it scrolls to allItems[14], the 15th row from the top, so the
                // view lands near the newly inserted rows instead of jumping to the top.
                if (jumpToIndex != null)
                {
                    // Android scrolls only as far as needed to show the row; other platforms place
                    // the row at the top.
                    if (Device.RuntimePlatform.ToUpper() == "ANDROID")
                        ThreadItemsListView.ScrollTo(allItems[jumpToIndex.Value - 1], ScrollToPosition.MakeVisible, false);
                    else
                        ThreadItemsListView.ScrollTo(allItems[jumpToIndex.Value - 1], ScrollToPosition.Start, false);
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then discards the paging state and replaces the whole list with a
        /// fresh first page.
        /// </summary>
        private async void Refresh_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // A null cancel text leaves the dialog's cancel button to the library's default.
                var result = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Are you sure you want to do a full refresh on this conversation? Any unread messages will be marked as read.", "Full Manual Refresh", "Refresh", null);
                if (result)
                {
                    _getThreadItemsPagedParam = GetDefaultPageParams(_threadID);
                    _canLoadMore = true;
                    await FetchThreadItemsPagedAsync();

                    _parentPage.JustViewedThreadID = _threadID;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        #region "Chat Box Events"
        /// <summary>
        /// Fires when the chat box grows or shrinks, for example while multi-line text is typed;
        /// the padding is kept equal to the box height and the newest item is scrolled back into
        /// view.
        /// </summary>
        private void ChatBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Height")
                {
                    ChatLog.Padding = new Thickness(0, 0, 0, ChatBox.Height);

                    if (_threadItems.Count > 0)
                    {
                        ThreadItemsListView.ScrollTo(_threadItems.LastOrDefault(), ScrollToPosition.MakeVisible, false);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sends the typed text as a reply and then uploads every pending attachment against the
        /// reply ID the server returns. The button is disabled while this runs and re-enabled in
        /// finally on every path.
        /// </summary>
        private async void ChatBoxSendButton_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    if (string.IsNullOrWhiteSpace(SendTextField.Text))
                    {
                        await DisplayAlert(
                            "Message Required",
                            "Please enter a message.",
                            "OK");
                        SendTextField.Focus();
                        return;
                    }
                    SendButton.IsEnabled = false;
                    var sMessage = SendTextField.Text;
                    // The field is cleared before the request; each failure branch below puts the
                    // original text back so nothing typed is lost.
                    SendTextField.Text = "";
                    var response = await RestHelper.GetReplyResponse(AppSettings.AuthToken, _threadID, sMessage);
                    if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        SendTextField.Text = sMessage;
                        return;
                    }
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // A 401 response means the session is no longer accepted, so the user is
                        // prompted to sign out instead of retrying.
                        AppCommonHelper.SignOutPrompt();
                        SendTextField.Text = sMessage;
                        return;
                    }

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        await AlertHelper.DisplayAlertAsync(
                            this,
                            "Premium Membership Expired",
                            "Your Premium Membership has expired. Please sign out and sign back in.",
                            "OK");
                        SendTextField.Text = sMessage;
                        return;
                    }

                    if (response.StatusCode == HttpStatusCode.TooManyRequests)
                    {
                        await AlertHelper.DisplayAlertAsync(
                            this,
                            "Too Many Replies",
                            "Please wait a second before sending a new reply.",
                            "OK");
                        SendTextField.Text = sMessage;
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(
                            this,
                            "Server Request Failed",
                            "An unknown error has occurred. Our support team has been notified.",
                            "OK");
                        SendTextField.Text = sMessage;
                        return;
                    }
                    // The body of a successful reply is parsed as the new reply's integer ID; a
                    // body that is not an integer makes int.Parse throw, and the outer catch logs
                    // it.
                    var nReplyID = int.Parse(response.Content);

                    // Attachments are uploaded one at a time after the reply exists, because each
                    // upload needs nReplyID; a failed upload shows its own alert and the loop goes
                    // on with the next one.
                    if (_phoneAttachments.Count > 0)
                    {
                        foreach (var att in _phoneAttachments)
                        {
                            await ProcessPhoneAttachmentAsync(_threadID, nReplyID, att);
                        }
                        // The pending list is cleared after the loop whatever the outcome of each
                        // upload, and the badge is recomputed from both lists.
                        _phoneAttachments.Clear();
                        AttachmentFilePickerHelper.Clean(); //Clean the phone cache
                        SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                    }

                    if (_vaultAttachments.Count > 0)
                    {
                        foreach (var att in _vaultAttachments)
                        {
                            await ProcessVaultAttachmentAsync(_threadID, nReplyID, att);
                        }
                        _vaultAttachments.Clear();
                        SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                    }

                    //Play Send Sound
                    SoundHelper.PlayMessageSentSound();
                    // Reloading the first page shows the sent reply and its attachment rows, and
                    // paging is re-enabled.
                    _getThreadItemsPagedParam = GetDefaultPageParams(_threadID);
                    _canLoadMore = true;
                    await FetchThreadItemsPagedAsync();
                    SendButton.IsEnabled = true;

                    // The sent-message counter is raised only after a successful send, before the
                    // review prompt is requested.
                    AppSettings.MessagesSent++;
                    await ReviewHelper.AskForReview();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(
                    this,
                    "No Internet Connection",
                    "Please connect to the internet and try again.",
                    "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                SendButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// Opens the attachments picker modally with the current pending lists and listens for its
        /// selection.
        /// </summary>
        private async void ChatBoxAttachmentsButton_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                //Fake padding so the radtokeninput doesn't show the page behind the tray
                if (Device.RuntimePlatform.ToUpper() == "IOS")
                {
                    // 34 units of bottom padding plus the safe area keep the tray from exposing
                    // the page behind it on iOS.
                    ThisPage.Padding = new Thickness(0, 0, 0, 34);
                    On<iOS>().SetUseSafeArea(true);
                }
                var page = new AttachmentsPage(_phoneAttachments, _vaultAttachments);
                // The handler is attached before the modal check, so a page that is then not
                // pushed never raises it.
                page.OnPassAttachments += Page_OnPassAttachments;
                // Any existing modal stops a second one being pushed, which guards against double
                // taps.
                if (Navigation.ModalStack?.Count >= 1) return;
                // The picker is wrapped in a NavigationPage so it gets its own navigation stack
                // inside the modal.
                await Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(page));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }
        #endregion Chat Box Events


        /// <summary>
        /// Appends an item only if no loaded item has the same ItemID and ItemType; the pair is
        /// compared because attachment rows use TPAttachment as their type and can share an ID
        /// number with a message.
        /// </summary>
        private void SafeAddThreadItem(ThreadItem threadItem)
        {
            try
            {
                if (_threadItems.Any(x => x.ItemID == threadItem.ItemID && x.ItemType == threadItem.ItemType)) return;
                _threadItems.Add(threadItem);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Applies the same duplicate check to each item of a batch, so overlapping pages can be
        /// merged safely.
        /// </summary>
        private void SafeAddThreadItems(List<ThreadItem> newThreadItems)
        {
            try
            {
                foreach (var threadItem in newThreadItems)
                {
                    SafeAddThreadItem(threadItem);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// MostRecent is set to a date far in the future, so the first request starts from the
        /// newest items; page size is 15.
        /// </summary>
        public GetThreadItemsPagedParam GetDefaultPageParams(int threadID)
        {
            return new GetThreadItemsPagedParam()
            {
                MostRecent = new DateTime(2100, 12, 1),
                PageSize = 15,
                ThreadID = threadID,
                CheckForNew = true //First time we load the conversation always check for new messages.
            };
        }

        /// <summary>
        /// Fetches the next page of ThreadItems and then adds them to the top of the ListView
        /// </summary>
        /// <returns></returns>
        private async Task FetchThreadItemsPagedAsync(bool loadNextPage = false)
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    // The oldest loaded item, which is first after sorting, becomes the cursor for
                    // the next request, so each older page continues from where the last one
                    // ended.
                    if (loadNextPage && _threadItems.Count > 0)
                    {
                        _getThreadItemsPagedParam.MostRecent = _threadItems.FirstOrDefault().EntryDateUtc;
                        _getThreadItemsPagedParam.CheckForNew = false; //No need to check for new it will fail anyways since we are not on the front page. however this messes with the ? placeholder.
                    }
                    var response = await RestHelper.GetThreadItemsPaged(_getThreadItemsPagedParam);
                    if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(
                            this,
                            "Server Error",
                            "Error while retrieving new data for this conversation.",
                            "OK");
                        return;
                    }

                    // The server's count is taken before attachments are flattened into rows; an
                    // empty older page ends paging for good until a first-page reload.
                    if (loadNextPage)
                    {
                        if (_canLoadMore)
                        {
                            if (response.Data.Count <= 0)
                            {
                                _canLoadMore = false;
                                DisableListViewLazyLoading();
                                return;
                            }

                            int jumpToIndex = response.Data.Count;

                            var data = CreateThreadItemsListWithAttachments(response.Data);
                            SafeAddThreadItems(data);
                            UpdateConversationListView(false, jumpToIndex);
                        }
                    }
                    else
                    {
                        // A first-page load replaces the list outright, which drops older pages
                        // loaded earlier and re-enables the pull gesture.
                        _threadItems = CreateThreadItemsListWithAttachments(response.Data);
                        UpdateConversationListView(true);
                        EnableListViewLazyLoading();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(
                    this,
                    "No Internet Connection",
                    "Please connect to the internet and try again.",
                    "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Flattens each item's attachments into rows of their own that directly follow it, copying
        /// thread, case, user and name from the parent and taking date, ID and file details from
        /// the attachment.
        /// </summary>
        private List<ThreadItem> CreateThreadItemsListWithAttachments(List<ThreadItem> threadItems)
        {
            var newThreadList = new List<ThreadItem>(); //To avoid enumerator modification error
            foreach (var threadItem in threadItems)
            {
                newThreadList.Add(threadItem);
                if (threadItem.Attachments != null)
                {
                    foreach (var att in threadItem.Attachments)
                    {
                        var attItem = new ThreadItem();
                        attItem.ItemType = ThreadItemType.TPAttachment;
                        attItem.ItemID = att.ItemID;
                        attItem.EntryDate = att.UploadDateTime;
                        attItem.EntryDateUtc = att.UploadDateTimeUtc;
                        attItem.CaseID = threadItem.CaseID;
                        attItem.ThreadID = threadItem.ThreadID;
                        attItem.UserID = threadItem.UserID;
                        attItem.Name = threadItem.Name;
                        attItem.FileName = att.FileName;
                        // Attachment rows carry no attachments of their own, so flattening never
                        // nests.
                        attItem.Attachments = null;
                        attItem.IsBlobDeleted = att.IsBlobDeleted;
                        newThreadList.Add(attItem);
                    }
                }
            }
            return newThreadList;
        }
        /// <summary>
        /// Uploads one device file as raw bytes tied to the thread and reply, behind a loading
        /// dialog; every outcome is reported to the user instead of being thrown, so the caller's
        /// loop goes on.
        /// </summary>
        private async Task ProcessPhoneAttachmentAsync(int nThreadID, int nReplyID, PhoneAttachment att)
        {
            Acr.UserDialogs.IProgressDialog dlgSending = null;
            try
            {
                dlgSending = Acr.UserDialogs.UserDialogs.Instance.Loading("Sending Attachment");
                var fileName = att.Name;
                var stream = att.GetStream();
                // The stream is rewound before copying because it may already have been read, for
                // example by a preview.
                stream.Position = 0;
                RestSharp.IRestResponse response = null;
                using (var ms = new System.IO.MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;
                    var fileBytes = ms.ToArray();
                    response = await RestHelper.PostAttachmentAsync(nThreadID, nReplyID, fileName, fileBytes);
                }
                dlgSending?.Hide();

                if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Error while uploading attachment to server. Please try again.",
                        "OK");
                    return;
                }

                // A transport failure and a non-OK status get different messages: the first
                // suggests retrying, the second reports that the server rejected the file.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Server was unable to process the attachment.",
                        "OK");
                    return;
                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert(
                    "Attachment Error",
                    "Error retrieving file. Please make sure your device has available storage space.",
                    "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert(
                    "Attachment Error",
                    "Error while processing attachment.",
                    "OK");
                return;
            }
            finally
            {
                // Hide is called on every exit path, including the early returns, so the loading
                // dialog never stays open.
                dlgSending?.Hide();
            }

        }

        /// <summary>
        /// Attaches a vault item by sending only its ID with the thread and reply IDs; no file
        /// bytes are uploaded from the device.
        /// </summary>
        private async Task ProcessVaultAttachmentAsync(int nThreadID, int nReplyID, TPVaultItem att)
        {
            Acr.UserDialogs.IProgressDialog dlgSending = null;
            try
            {
                dlgSending = Acr.UserDialogs.UserDialogs.Instance.Loading("Sending Attachment");

                var response = await RestHelper.PostVaultAttachmentAsync(new VaultAttachmentParam
                {
                    ReplyID = nReplyID,
                    ThreadID = nThreadID,
                    VaultItemID = att.ItemID
                });

                dlgSending?.Hide();

                if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Error while uploading attachment to server. Please try again.",
                        "OK");
                    return;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Server was unable to process the attachment.",
                        "OK");
                    return;
                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert(
                    "Attachment Error",
                    "Error retrieving file. Please make sure your device has available storage space.",
                    "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert(
                    "Attachment Error",
                    "Error while processing photo attachment.",
                    "OK");
                return;
            }
            finally
            {
                dlgSending?.Hide();
            }

        }
        /// <summary>
        /// A zero count hides the badge; counts from 1 to 5 set its text, and for larger counts the
        /// badge stays visible with the text it last had.
        /// </summary>
        private void SetAttachmentBadgeCount(int count)
        {
            try
            {
                AttachmentsBadge.IsVisible = count != 0;
                if (count > 0 && count <= 5)
                {
                    AttachmentsBadge.BadgeText = count.ToString();
                }
            }
            catch (Exception ex)
            {

                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
