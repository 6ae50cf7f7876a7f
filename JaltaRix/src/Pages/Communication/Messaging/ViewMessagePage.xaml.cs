/*
 * Shows one messaging thread and lets the user reply to it. The constructor pulls its services
 * from Startup.ServiceProvider, then runs InitUI and GetViewModelData. The overridden hooks fetch
 * a page of thread items (plus the subject on first load), hand them to the view model to build
 * ListViewSource, and then bind and scroll the list. Pull-to-refresh fetches older pages anchored
 * on the oldest shown item. Sending uploads phone attachments to storage, passes vault items by
 * ID, posts the reply and reloads from the default page. ViewModel.ShowingPopup is shared by the
 * new-message prompt and the attachment viewer so that only one of those dialogs is open at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using JaltaRix.Classes.Navigation;
using JaltaRix.Communication;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Models.Messaging;
using JaltaRix.Pages.Communication.Calling.PhoneCalling;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.Messaging;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Storage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using Color = Xamarin.Forms.Color;
using Xamarin.Essentials;
using ALRITRA.Core.Services;

namespace JaltaRix.Pages.Communication.Messaging
{
    public partial class ViewMessagePage : ViewModelContentPage<ViewMessagePageParams, ViewMessagePageViewModel>
    {
        /// <summary>
        /// Each service below is resolved once in the constructor; being readonly, none of them can
        /// be swapped later.
        /// </summary>
        private readonly MessagingApiService _messagingApiService;
        private readonly MyAttachmentApiService _myAttachmentApiService;
        private readonly UserDataManager _userDataManager;
        /// <summary>
        /// Only used to set the messages badge count when a new-message notification arrives.
        /// </summary>
        private readonly BadgeCountManager _badgeCountService;
        private readonly VaultApiService _vaultApiService;
        private readonly StorageManager _storageManager;
        
        /// <summary>
        /// Starts false and is set true only by the first qualifying "Y" change in
        /// ChatBox_PropertyChanged, so that handler's initial scroll-to-bottom happens at most once
        /// per page instance.
        /// </summary>
        private bool _firstScrollFlag;
        /// <summary>
        /// Set when the chat box reports a "Renderer" change; the next "Y" change then only clears
        /// it instead of scrolling.
        /// </summary>
        private bool rendererChanged;
        
        
        /// <summary>
        /// Order matters here: InitializeComponent must run before InitUI touches ChatboxFrame, and
        /// the services must be assigned before GetViewModelData starts a fetch that uses
        /// _messagingApiService. InitUI also reads ViewModel, so the view model must already exist
        /// at this point.
        /// </summary>
        public ViewMessagePage(ViewMessagePageParams viewMessagePageParams) : base(viewMessagePageParams, true, true)
        {
            // A failure anywhere in construction is reported and swallowed, so the page can still
            // be shown with some services left null.
            try
            {
                InitializeComponent();
                _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
                _myAttachmentApiService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _storageManager = Startup.ServiceProvider.GetService<StorageManager>();

                _firstScrollFlag = false;
                rendererChanged = false;

                InitUI();
                GetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region BaseMethodOverrides
        
        /// <summary>
        /// Builds the view model from the page parameters. The default paging parameters set here
        /// are what the first GetConversations call sends.
        /// </summary>
        protected override void InitViewModel()
        {
            try
            {
                // ParentPage is the page that receives SetJustViewedThreadID,
                // ClearJustViewedThreadID and SetResetOnAppearing calls from this page.
                ViewModel = new ViewMessagePageViewModel()
                {
                    ThreadID = PageParams.ThreadID,
                    ThreadSubject = PageParams.ThreadSubject,
                    ParentPage = PageParams.Parent
                };

                // Create parameters
                ViewModel.GetThreadItemsPagedParam = ViewModel.DefaultPageParams();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        protected override void InitUI()
        {
            try
            {
                // The title is set here only when the caller passed a subject. Otherwise
                // SetOrUpdateView_UI fills it in after GetThreadSubject has loaded one.
                if (!string.IsNullOrEmpty(ViewModel.ThreadSubject))
                {
                    Title = ViewModel.ThreadSubject;
                }
                
                // Initialize Chatbox
                if (Device.RuntimePlatform == Device.Android)
                {
                    // With Resize, the Android window shrinks when the keyboard opens, which keeps
                    // the chat box above the keyboard.
                    Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

                    // Clear notifications
                    DependencyService.Get<IClearNotificationService>().ClearNotificationByID(ViewModel.ThreadID);
                    // Add padding
                    ChatboxFrame.Padding = new Xamarin.Forms.Thickness(5);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        /// <summary>
        /// First-load hook. Only the conversation fetch decides the result: GetThreadSubject still
        /// runs when that fetch fails, and a subject failure does not fail the load.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // Get Conversations
                bool fetchedConversations = await GetConversations();
                await GetThreadSubject();

                return fetchedConversations;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Update hook used for loading older pages. It fetches items only, because the subject is
        /// already known by then.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await GetConversations();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Reset hook. It makes no API call and simply completes with true.
        /// </summary>
        public override Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return Task.FromResult(false);
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                await MessagesCollectionView_UpdateItemSource_Async(isUpdate, isReset);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Picks one of three processing modes, and isUpdate wins if both flags are set. An update
        /// inserts the fetched page at the top and passes ScrollListViewToItem as the scroll
        /// callback. Reset and update run on the main thread. A plain first load processes on
        /// whatever thread calls it.
        /// </summary>
        private async Task MessagesCollectionView_UpdateItemSource_Async(bool isUpdate = false, bool isReset = false)
        {
            if (isUpdate)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    ViewModel.ProcessThreadItems(insertAtTop: true);
                    ViewModel.ProcessListViewModel(insertAtTop: true, scrollToItem: ScrollListViewToItem);
                });
            }
            else if (isReset)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    ViewModel.ProcessThreadItems(insertAtTop: false);
                    ViewModel.ProcessListViewModel();
                });
            }
            else
            {
                ViewModel.ProcessThreadItems();
                ViewModel.ProcessListViewModel();
            }
        }

        /// <summary>
        /// Does nothing for updates, because their items were already merged in place. After a
        /// first load it falls back to the fetched subject for the title and binds the list only
        /// once. Later reloads then refill the same ListViewSource collection.
        /// </summary>
        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            if (isUpdate)
                return;
            
            if (string.IsNullOrEmpty(Title))
            {
                Title = ViewModel.ThreadSubject;
            }
            // Initialize ItemsSource
            if (ThreadItemsListView.ItemsSource == null)
            {
                ThreadItemsListView.ItemsSource = ViewModel.ListViewSource;    
            }
            
            EnableChatBox(true);
            ListView_EnableLazyLoading();
            
            // ScrollListToBottom only queues the scroll on the main thread. The loading overlay is
            // hidden about a second later from this background task, after that queued scroll.
            Task.Run(() =>
            {
                ScrollListToBottom();
                System.Threading.Thread.Sleep(1000);
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadingLayout.IsVisible = false;
                });
            });
        }
        
        /// <summary>
        /// Any failed first load replaces the loading layout with the empty layout.
        /// </summary>
        public override void GetViewModelDataFromApiFailed_UI()
        {
            ShowEmptyView();
        }
        
        #endregion


        // --- Overrides ---
        protected override void OnAppearing()
        {
            try
            {
                // Tells the parent this thread is being viewed. The list is scrolled to the newest
                // item only when there is something to scroll to.
                ViewModel?.ParentPage?.SetJustViewedThreadID(ViewModel.ThreadID);
                if (ViewModel.ListViewSource != null && ViewModel.ListViewSource.Count > 0)
                {
                    ScrollListToBottom();
                }

                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        // --- MessagingCenter ---
        public override void SubscribeToEvents()
        {
            // All three subscriptions are keyed on Application.Current and a message name.
            // UnsubscribeFromEvents must use the same sender type, argument type and name to
            // remove each one.
            MessagingCenter.Subscribe<Application, NewThreadNotificationParam>(Application.Current, "NewMessageReceived",
                async (sender, param) =>
                {
                    await OnNewMessageReceived(sender, param);
                });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NavigateToVideoCallDetails",
                async (sender, videoCallID) =>
                {
                    await NavigateToVideoCallDetails(videoCallID);

                });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NavigateToVideoVoicemailDetails",
                async (sender, videoCallID) =>
                {
                    await NavigateToVideoVoicemailDetails(videoCallID);

                });
        }

        /// <summary>
        /// Removes exactly the three subscriptions made in SubscribeToEvents.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, NewThreadNotificationParam>(Application.Current, "NewMessageReceived");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NavigateToVideoCallDetails");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NavigateToVideoVoicemailDetails");
        }

        /// <summary>
        /// Processes when the user receives a new message.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="param"></param>
        private async Task OnNewMessageReceived(Application app, NewThreadNotificationParam param)
        {
            // The badge is updated to the reported unread count first, even when a popup is
            // already showing or the message belongs to another thread.
            try
            {
                _badgeCountService.SetMessagesBadgeCount(param.UnreadThreadsCount);

                // Return since we are currently showing a confirm dialog popup by this method
                if (ViewModel.ShowingPopup)
                    return;

                // Only a message for this thread gets a prompt. ShowingPopup is set before the
                // dialog opens, so further notifications return early until the user answers.
                if (param.ThreadID == ViewModel.ThreadID)
                {
                    ViewModel.ShowingPopup = true;
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(
                            "A new message was received for this conversation.", "New Message", "View Now", "Cancel"))
                        {
                            // On "View Now", the paging is reset and CanLoadMore is re-enabled
                            // before GetViewModelData, so the reload starts from the newest page
                            // and older pages can be pulled again.
                            ViewModel.ShowingPopup = false;

                            // Process pagination
                            ViewModel.GetThreadItemsPagedParam = ViewModel.DefaultPageParams();
                            ViewModel.CanLoadMore = true;

                            // Make the app call itself to get all messages from this conversation again
                            GetViewModelData();

                            // The reported count is reduced by one for this thread. For example,
                            // an UnreadThreadsCount of 3 leaves the badge at 2.
                            _badgeCountService.SetMessagesBadgeCount(
                                param.UnreadThreadsCount - 1); // Decrement since we are now viewing this conversation

                            // Assign that we're already looking at this thread.
                            ViewModel.ParentPage.SetJustViewedThreadID(ViewModel.ThreadID);

                            // Clear notifications
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                DependencyService.Get<IClearNotificationService>().ClearNotificationByID(ViewModel.ThreadID);
                            }
                        }
                        else
                        {
                            // On "Cancel", the parent no longer treats this thread as just viewed.
                            ViewModel.ShowingPopup = false;
                            ViewModel.ParentPage.ClearJustViewedThreadID();
                        }
                    });
                }
                else
                {
                    // For another thread's message, the parent is only flagged to reset when it
                    // next appears.
                    ViewModel.ParentPage.SetResetOnAppearing(true);
                    return;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await DisplayAlert("Unexpected Error",
                    "Unexpected Error while receiving a new message. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Posted to the main thread so that it can be called from any thread.
        /// </summary>
        private void ShowEmptyView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    LoadingLayout.IsVisible = false;
                    EmptyLayout.IsVisible = true;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// Scroll to the last index item of the messages ListView.
        /// </summary>
        private void ScrollListToBottom()
        {
            // Return out if there is nothing to scroll to
            if (ThreadItemsListView.ItemsSource == null)
                return;

            // Older pages are inserted at the top of ListViewSource, so its last entry is the
            // newest message. The ItemsSource check above makes calls made before the first bind
            // do nothing.
            ViewMessagePageListViewModel threadItem = ViewModel.ListViewSource.LastOrDefault();
            if (threadItem != null)
            {
                ScrollListViewToItem(threadItem);

            }
        }
        
        /// <summary>
        /// Scroll to a thread item in the list view.
        /// </summary>
        /// <param name="threadItem"></param>
        public void ScrollListViewToItem(ViewMessagePageListViewModel threadItem)
        {
            // Posted to the main thread so that background callers, such as the task in
            // SetOrUpdateView_UI, can use it. The item is placed at the start of the viewport
            // without animation.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ThreadItemsListView.ScrollTo(threadItem, ScrollToPosition.Start, false);
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
                
            });
        }

        /// <summary>
        /// Enables/Disables the chat box
        /// </summary>
        /// <param name="enabled"></param>
        private void EnableChatBox(bool enabled)
        {
            // Posted to the main thread so it can run from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                Chatbox.IsEnabled = enabled;
            });
        }

        /// <summary>
        /// Runs the subscription check first, then opens the platform's own phone call details
        /// page. On any other platform nothing is pushed.
        /// </summary>
        public async Task NavigateToCallDetails(int callLogItemId)
        {
            try
            {
                // channel check
                await _userDataManager.ActiveSubscriptionEmptyCheck(false);

                // Platform Breakout
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Navigation.PushAsync(new AndroidPhoneCallDetailsPage(callLogItemId, true));
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    await Navigation.PushAsync(new iOSPhoneCallDetailsPage(callLogItemId, true));
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task NavigateToVideoCallDetails(int videoCallId)
        {
            try
            {
                // Video calls and video voicemails share VideoCallingDetailsPage, and only the
                // CallType argument differs.
                await Navigation.PushAsync(new VideoCallingDetailsPage(videoCallId, ALRITRA.Core.Models.Calling.CallType.VideoCall));
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public async Task NavigateToVideoVoicemailDetails(int videoCallId)
        {
            try
            {
                await Navigation.PushAsync(new VideoCallingDetailsPage(videoCallId, ALRITRA.Core.Models.Calling.CallType.Voicemail));
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Handler for CreateNewPopup's OpenVideoCallPage event. Because it is async void, any
        /// exception has to be caught here.
        /// </summary>
        private async void OpenVideoCallPage(object sender, VideoCallPage page)
        {
            try
            {
                await PushNavigationPage(page);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Enables lazy loading on items list view.
        /// </summary>
        private void ListView_EnableLazyLoading()
        {
            try
            {
                // SetOrUpdateView_UI calls this on every non-update load, such as after a send or
                // a full refresh. The flag on the view model keeps the Refreshing handler from
                // being attached more than once, which would otherwise load extra pages per pull.
                if (ViewModel.LoadMoreEventAttached)
                    return;

                // Pull-to-refresh is used to load older messages rather than to reload the thread.
                ThreadItemsListView.IsPullToRefreshEnabled = true;
                ThreadItemsListView.Refreshing += ListView_LoadMoreCommand;

                ViewModel.LoadMoreEventAttached = true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Called when the list view is refreshed.
        /// </summary>
        private void ListView_LoadMoreCommand(object sender, EventArgs e)
        {
            ListView_LoadNextPage();
        }

        /// <summary>
        /// Loads the next page of list view items.
        /// </summary>
        private void ListView_LoadNextPage()
        {
            // The oldest shown item is first in ListViewSource, so its EntryDateUtc ticks become
            // MostRecentTicks, the anchor for the next, older page. UpdateViewModelData then
            // starts the update fetch. EndRefresh runs in every case, so the spinner stops even
            // when no more pages can load.
            if (ViewModel.CanLoadMore)
            {
                if (ViewModel.ListViewSource.FirstOrDefault() != null) // don't try to access via index because items not present just yet will throw an error
                {
                   ViewModel.GetThreadItemsPagedParam.MostRecentTicks = ViewModel.ListViewSource.FirstOrDefault().EntryDateUtc.Ticks;
                }
                UpdateViewModelData();
            }

            ThreadItemsListView.EndRefresh();
        }

        /// <summary>
        /// Called when the user chooses either "Call" or "Video Call" from the top left toolbar popup.
        /// </summary>
        private async void CreateCall_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The popup gets this page's navigation and thread ID so it can start a call for
                // this conversation.
                await ShowPopupPageAsync(new ConfirmPhoneCallPopup(Navigation, ViewModel.ThreadID));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Called when the user taps on the refresh bar button.
        /// </summary>
        private async void Refresh_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // Confirm user's choice to refresh.
                if (!await UserDialogs.Instance.ConfirmAsync(
                    "Are you sure you want to do a full refresh on this conversation? Any unread messages will be marked as read.",
                    "Full Manual Refresh", "Refresh"))
                    return;

                // Process pagination
                ViewModel.GetThreadItemsPagedParam = ViewModel.DefaultPageParams();
                // The list is cleared and paging is reset before GetViewModelData, so the reload
                // rebuilds the thread from the newest page onto an empty list.
                ViewModel.CanLoadMore = true;
                ViewModel.ListViewSource.Clear();

                // Make the app call itself to get all messages from this conversation again
                GetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reacts to layout changes of the chat box. Height changes always pad the chat log and
        /// scroll. "Y" changes scroll only once, and only when no renderer change came just before
        /// them.
        /// </summary>
        private void ChatBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Renderer")
                    rendererChanged = true;

                if (e.PropertyName == "Height")
                {
                    // The bottom padding equals the chat box height, so the last message is not
                    // hidden behind the chat box.
                    ChatLog.Padding = new Xamarin.Forms.Thickness(0, 0, 0, ChatboxLayout.Height);
                    ScrollListToBottom();
                }

                // A "Renderer" change arms rendererChanged, and the "Y" change that follows only
                // disarms it. Any other first "Y" change scrolls and sets _firstScrollFlag.
                if (e.PropertyName == "Y" && !rendererChanged && !_firstScrollFlag)
                {
                    ScrollListToBottom();
                    _firstScrollFlag = true;
                }
                else if (e.PropertyName == "Y" && rendererChanged)
                {
                    rendererChanged = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChatBoxSendButton_OnTappedAsync(object sender, EventArgs e)
        {
            IProgressDialog progressDialog = null;
            try
            {
                // Whitespace-only text is rejected even when attachments are selected, because a
                // reply always needs text.
                if (string.IsNullOrWhiteSpace(Chatbox.Text))
                {
                    await DisplayAlert("Message Required", "Please enter a message.", "OK");
                    return;
                }

                if (App.HasConnectivity())
                {
                    // The send button stays disabled for the whole send. The finally block
                    // re-enables it on every path, early returns included.
                    SendButton.IsEnabled = false;

                    progressDialog = UserDialogs.Instance.Loading("", null, null, true);
                    
                    NewReplyParam newReplyParam = new NewReplyParam()
                    {
                        Message = Chatbox.Text,
                        ThreadID = ViewModel.ThreadID
                    };

                    // Phone attachments are validated and uploaded one at a time, in list order.
                    // The first invalid or failed attachment stops the send, leaving the text and
                    // the attachment lists as they were.
                    if (ViewModel.PhoneAttachments.Count > 0)
                    {
                        var files = new List<MobileAttachment>();
                        foreach (Models.Attachments.PhoneAttachment phoneAttachment in ViewModel.PhoneAttachments)
                        {
                            if (!await ValidateAttachment(phoneAttachment))
                                return;

                            var uploadResult = await UploadAttachment(phoneAttachment);
                            // UploadAttachment returns false with a file when the storage upload
                            // reports failure. It returns false with null when it hit an exception
                            // and already showed its own alert.
                            bool uploaded = uploadResult.Item1;
                            MobileAttachment file = uploadResult.Item2;

                            // Only a failed upload that still returned a file shows this alert.
                            // When UploadAttachment returns null it has already shown its own
                            // alert, so the send just stops.
                            if (!uploaded)
                            {
                                if (file != null)
                                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error",
                                        "Error while uploading attachment to server. Please try again.", "OK");
                                return;
                            }

                            files.Add(file);
                        }

                        newReplyParam.Files = files;
                    }

                    // Vault attachments are already stored, so only their item IDs go into the
                    // reply.
                    var vaultFiles = new List<int>();
                    if (ViewModel.VaultAttachments.Count > 0)
                    {
                        foreach (var vaultAttach in ViewModel.VaultAttachments)
                        {
                            vaultFiles.Add(vaultAttach.ItemID);
                        }

                        newReplyParam.VaultFiles = vaultFiles;
                    }


                    var result = await _messagingApiService.PostReplyAsync(newReplyParam);

                    // Hidden before any alert so the loading dialog does not cover it.
                    progressDialog?.Hide();

                    // On failure, the text and attachments are left in place so the user can
                    // retry.
                    if (!result.Success)
                    {
                        var errorResult = result.ErrorCode;
                        await DisplayAlert("Error Posting Reply", "Please try again.", "OK");
                        return;
                    }

                    // Both lists are cleared first, so the count passed to the badge is 0, which
                    // hides it.
                    ViewModel.PhoneAttachments.Clear();
                    ViewModel.VaultAttachments.Clear();
                    SetAttachmentBadgeCount(ViewModel.PhoneAttachments.Count + ViewModel.VaultAttachments.Count);
                    Chatbox.Text = "";

                    var replyId = result.Value.ReplyID;

                    SoundHelper.PlayMessageSentSound();


                    // Paging goes back to the default before reloading, so the new reply shows up
                    // on the freshly fetched newest page.
                    ViewModel.GetThreadItemsPagedParam = ViewModel.DefaultPageParams();
                    GetViewModelData();

                    SendButton.IsEnabled = true;


                    // Each successful send is counted until a review has been requested.
                    // ReviewHelper is then asked on each of those sends.
                    if (!AppSettings.MessagesSentReviewRequested)
                    {
                        AppSettings.MessagesSent = AppSettings.MessagesSent + 1;
                        await ReviewHelper.AskForReview();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                        "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Runs on every exit, including the empty-text and validation returns. It hides
                // the dialog, re-enables the send button on the main thread and flags the parent
                // to reset when it reappears.
                progressDialog?.Hide();
                Device.BeginInvokeOnMainThread(() => { SendButton.IsEnabled = true; });
                ViewModel.ParentPage.SetResetOnAppearing(true);
            }
        }

        private async void ChatBoxAttachmentsButton_OnTappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The picker gets the current lists so it can show what is already chosen. Its
                // result comes back through Page_OnPassAttachments, which is attached to each new
                // picker page.
                var page = new JaltaRix.Pages.AttachmentsPage(ViewModel.PhoneAttachments, ViewModel.VaultAttachments);
                page.OnPassAttachments += Page_OnPassAttachments;
                await NavigationHelper.PushModalAsync(Navigation, page, logPageHit: true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SendTextField_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // On iOS the safe area is turned off while typing and turned back on in
                // SendTextField_Unfocused.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(false);
                }

                ScrollListToBottom();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SendTextField_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The popup is tied to this thread, and its OpenVideoCallPage event pushes the
                // page it creates.
                var createNewPopup = new CreateNewPopup(Navigation, ViewModel.ThreadID);
                createNewPopup.OpenVideoCallPage += OpenVideoCallPage;
                await ShowPopupPageAsync(createNewPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetAttachmentBadgeCount(int count)
        {
            try
            {
                // The badge is shown for any non-zero count, but its text is only updated for 1 to
                // 5. For example, 2 phone plus 1 vault attachment shows "3", while a count of 7
                // keeps whatever text was there before.
                AttachmentsBadge.IsVisible = (count != 0);

                if (count > 0 && count <= 5)
                {
                    AttachmentsBadge.BadgeText = "" + count;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<bool> ValidateAttachment(Models.Attachments.PhoneAttachment phoneAttachment)
        {
            // The filename is checked before the extension, and the first failing check shows its
            // alert and returns false. The forbidden characters come from AzureAppConfigData and
            // are listed with spaces between them.
            if (!await AttachmentHelper.IsFilenameValid(phoneAttachment.Name))
            {
                char[] charArray = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                var characters = String.Join(" ", charArray); //converts array to string separated by spaces
                await DisplayAlert("Attachment Contains Forbidden Characters",
                    $"Attachment file names may not contain the following characters: {characters}", "OK");
                return false;
            }

            if (!await AttachmentHelper.IsExtensionValid(phoneAttachment.Name))
            {
                await DisplayAlert("Error: Unaccepted file type.",
                    "Please save your document as a different file type and try again.", "OK");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Uploads one phone attachment under a new ShortGuid-based blob name in the
        /// UserAttachments container and builds the MobileAttachment record from the original name,
        /// the blob name and the size.
        /// </summary>
        private async Task<(bool, MobileAttachment)> UploadAttachment(Models.Attachments.PhoneAttachment phoneAttachment)
        {
            try
            {
                string fileName = phoneAttachment.Name;
                string ext = Path.GetExtension(fileName);
                // Generate guid
                string blobName = ShortGuid.NewGuid().Value + "." + ext;

                bool uploaded = false;
                int fileSize = 0;
                await using (var stream = phoneAttachment.GetStream())
                {
                    uploaded = await _storageManager.UploadFromStreamAsync(stream, ContainerNames.UserAttachments, blobName, phoneAttachment.ContentType);
                    // The size is read inside the using block, before the stream is disposed, and
                    // is narrowed to int.
                    fileSize = (int)stream.Length;
                }
                
                // The file record is returned even when the upload reported false, which lets the
                // caller show its own upload alert in that case.
                var file = new MobileAttachment(fileName, blobName, fileSize);

                return (uploaded, file);
            }
            catch (FileNotFoundException e)
            {
                // A missing file gets a storage-space message, and any other exception gets a
                // generic one. Both return a null file so the caller adds no alert of its own.
                await DisplayAlert("Attachment Error",
                    "Error retrieving file. Please make sure your device has available storage space.", "OK");
                return (false, null);
            }
            catch (Exception e)
            {
                await DisplayAlert("Attachment Error", "Error while processing attachment.", "OK");
                return (false, null);
            }
        }

        public async Task<bool> GetConversations()
        {
            try
            {
                // ThreadItems is cleared before each fetch, so it only holds the page just
                // requested, and it stays empty when the request fails.
                ViewModel.ThreadItems.Clear();
                ApiRequestResult<List<MessagingThreadItem>> getThreadItemsApiResult =
                    await _messagingApiService.GetThreadItemsPagedAsync(ViewModel.GetThreadItemsPagedParam);
                
                if (getThreadItemsApiResult.Success)
                {
                    ViewModel.ThreadItems.AddRange(getThreadItemsApiResult.Value.ToList());
                }

                return getThreadItemsApiResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetThreadSubject()
        {
            try
            {
                // Skip if already loaded
                if (!string.IsNullOrEmpty(ViewModel.ThreadSubject))
                {
                    return true;
                }
                
                ApiRequestResult<object> getThreadSubjectApiResult =
                    await _messagingApiService.GetThreadSubjectAsync(ViewModel.ThreadID);

                if (!getThreadSubjectApiResult.Success) return getThreadSubjectApiResult.Success;

                // The returned value is stored as text, but only when that text is non-empty.
                if (!string.IsNullOrEmpty(getThreadSubjectApiResult.Value.ToString()))
                {
                    ViewModel.ThreadSubject = getThreadSubjectApiResult.Value.ToString();
                }

                return getThreadSubjectApiResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                // A null argument means nothing was passed back, so the current selection stays as
                // it is.
                if (e == null)
                {
                    return;
                }

                // The cast assumes AttachmentsPickedEventArgs. Any other type throws, and the
                // exception is reported by the catch below.
                var attachmentsPageArgs = (JaltaRix.Pages.AttachmentsPickedEventArgs)e;
                if (attachmentsPageArgs.Attachments != null)
                {
                    // Each list is replaced only when the picker supplied it, and the badge is
                    // recomputed from both lists after each replacement.
                    ViewModel.PhoneAttachments = attachmentsPageArgs.Attachments;
                    SetAttachmentBadgeCount(ViewModel.PhoneAttachments.Count + ViewModel.VaultAttachments.Count);
                }

                if (attachmentsPageArgs.VaultAttachments != null)
                {
                    ViewModel.VaultAttachments = attachmentsPageArgs.VaultAttachments;
                    SetAttachmentBadgeCount(ViewModel.PhoneAttachments.Count + ViewModel.VaultAttachments.Count);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task OpenAttachmentViewer(ViewMessagePageListViewModel threadItem)
        {
            try
            {
                // Shares ShowingPopup with the new-message prompt, so a tap while either is active
                // is ignored. Every exit path below clears the flag again.
                if (ViewModel.ShowingPopup)
                    return;

                ViewModel.ShowingPopup = true;

                if (threadItem.IsBlobDeleted)
                {
                    await UserDialogs.Instance.AlertAsync("Attachment Expired", "Attachments uploaded before August 2016 are unavailable.", "OK");
                    ViewModel.ShowingPopup = false;
                    return;
                }

                // Grab blob SAS Url
                ApiRequestResult<object> blobSasUrlResult =
                    await _myAttachmentApiService.GetSasUrlAsync(threadItem.ItemID);
                if (!blobSasUrlResult.Success)
                {
                    await UserDialogs.Instance.AlertAsync("Attachment Error",
                        "Unable to retrieve the attachment from the server. Please try again.", "OK");
                    ViewModel.ShowingPopup = false;
                    return;
                }

                string attachmentUrl = blobSasUrlResult.Value.ToString();

                // Check format and load Attachment Viewer, else prompt user to download
                if (AttachmentHelper.IsImageFormat(Path.GetExtension(threadItem.FileName)))
                {
                    await ShowPopupPageAsync(new AttachmentViewerPage(threadItem, attachmentUrl));
                    ViewModel.ShowingPopup = false;
                    return;
                }
                else
                {
                    string buttonText =
                        Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";
                    var downloadPrompt = new ActionSheetConfig()
                        .SetCancel("Cancel")
                        .Add(buttonText, async () =>
                        {
                            await AttemptDownloadAsync(attachmentUrl, threadItem.FileName, itemID: threadItem.ItemID,
                                threadID: threadItem.ThreadID, isFromLibrary: false);
                        });

                    // ActionSheet is not awaited, so the flag is cleared as soon as the sheet
                    // shows. The download itself runs later, only if the user chooses it.
                    UserDialogs.Instance.ActionSheet(downloadPrompt);

                    ViewModel.ShowingPopup = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ViewModel.ShowingPopup = false;
                await UserDialogs.Instance.AlertAsync("Attachment Download Error",
                    "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        private async Task AttemptDownloadAsync(string url, string fileName, int? itemID = null, int? threadID = null,
            bool? isFromLibrary = null)
        {
            try
            {
                // The progress text quotes the file name. For example, "notes.txt" gives
                // Downloading "notes.txt".
                await DownloadHelper.AttemptAttachmentDownloadAsync("Downloading \"" + fileName + "\".", url, fileName,
                    itemID, threadID, isFromLibrary);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Called when the user taps on a message.
        /// </summary>
        /// <param name="reply"></param>
        private void OnReplyTapped(ViewMessagePageListViewModel reply)
        {
            // Message rows offer a single option, which copies their text.
            var promptConfig = new ActionSheetConfig()
                .SetTitle("Message Options")
                .SetCancel("Cancel")
                .Add("Copy Message Text", () => { CopyToClipboard(reply); });

            UserDialogs.Instance.ActionSheet(promptConfig);
        }

        /// <summary>
        /// Called when the user wants to copy text from a message.
        ///
        /// Includes a toast to indicate the user that the message was copied to their clipboard.
        /// </summary>
        /// <param name="reply"></param>
        private async void CopyToClipboard(ViewMessagePageListViewModel reply)
        {
            // Async void, so it runs unobserved from the action sheet callback. The toast appears
            // after the clipboard write completes.
            await Clipboard.SetTextAsync(reply.Message);

            var toastPromptConfig = new ToastConfig("Copied")
            {
                Icon = "check.png",
                Position = ToastPosition.Bottom,
                MessageTextColor = System.Drawing.Color.White,
                BackgroundColor = System.Drawing.Color.LightGreen
            };

            UserDialogs.Instance.Toast(toastPromptConfig);
        }
        
        private async void ThreadItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end fires this handler again with null, and this
                // check returns at once for that call.
                if (e.SelectedItem == null) return;
                ViewMessagePageListViewModel threadItem = e.SelectedItem as ViewMessagePageListViewModel;
                if (threadItem != null)
                {
                    // Each item type opens its own action. Any type not listed here is ignored.
                    switch (threadItem.ItemType)
                    {
                        case ThreadItemType.Message:
                            OnReplyTapped(threadItem);
                            break;
                        case ThreadItemType.MyAttachment:
                            await OpenAttachmentViewer(threadItem);
                            break;
                        case ThreadItemType.PhoneCall:
                            await NavigateToCallDetails(threadItem.ItemID);
                            break;
                        case ThreadItemType.VideoCall:
                            await NavigateToVideoCallDetails(threadItem.ItemID);
                            break;
                        case ThreadItemType.VideoVoicemail:
                            await NavigateToVideoVoicemailDetails(threadItem.ItemID);
                            break;
                    }
                }

                // The selection is cleared so the same row can be tapped again and raise this
                // event once more.
                ThreadItemsListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
