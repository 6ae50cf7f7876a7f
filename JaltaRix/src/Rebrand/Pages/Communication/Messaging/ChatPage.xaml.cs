/*
 * Shows one message thread as a chat: a page of thread items is fetched from the messaging API
 * into ChatPageViewModel.ThreadItems, the view model turns them into ListViewSource, and that
 * collection is bound once to ChatPageCollectionView. Older pages are requested by moving
 * GetThreadItemsPagedParam.MostRecentTicks to the first loaded item's entry time, and this is
 * triggered from pull-to-refresh, the list's top-load event or its load-more command. Replies are
 * posted with the attachment service's pending items, after which paging is reset and the newest
 * page reloaded. MessagingCenter brings new-message notifications in and sends
 * "UpdateThreadViewed" out.
 */
namespace JaltaRix.Rebrand.Pages.Communication.Messaging
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using PhoneNumbers;
    using Polly;
    using Rg.Plugins.Popup.Extensions;
    using JaltaRix.Classes;
    using JaltaRix.Data;
    using JaltaRix.Helpers;
    using JaltaRix.Managers;
    using JaltaRix.Models;
    using JaltaRix.Models.Messaging;
    using JaltaRix.Pages.Communication.Messaging;
    using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
    using JaltaRix.Rebrand.Xaml.Components;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.Resx;
    using JaltaRix.Services;
    using JaltaRix.Services.Api;
    using JaltaRix.Services.Interfaces;
    using ALRITRA.Core.DTOs;
    using ALRITRA.Core.DTOs.Messaging.Requests;
    using ALRITRA.Core.DTOs.Messaging.Results;
    using ALRITRA.Core.Models.Messaging;
    using ALRITRA.Core.Models.Storage;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;
    using Application = Xamarin.Forms.Application;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : BaseSubPage<ChatPageParams, ChatPageViewModel>
    {
        // ***** ONLY DEFINE DEPENDENCY VARIABLES FROM THE SERVICE CONTAINER (Startup.ServiceProvider) ***** //
        private readonly MessagingApiService _messagingApiService;
        /// <summary>
        /// Sets the messages badge: once on the first successful load of a thread flagged new, on
        /// each incoming notification, and when the new-message banner is tapped.
        /// </summary>
        private readonly BadgeCountManager _badgeCountService;
        private readonly MyAttachmentApiService _myAttachmentApiService;
        /// <summary>
        /// Holds the attachments picked in the chat bar until a reply is sent. The send handler
        /// reads its pending upload and vault lists, and clears it only after a successful post.
        /// </summary>
        private readonly IAttachmentService _attachmentService;
        /// <summary>
        /// Used only to fetch coparent name info at the start of each full load.
        /// </summary>
        private readonly UserDataManager _userDataManager;

        public ChatPage(ChatPageParams chatPageParams) : base(chatPageParams, true, true)
        {
            // The services are resolved before InitializeComponent and InitPage because InitPage
            // already uses the attachment service.
            this._messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            this._badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();
            this._myAttachmentApiService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();
            this._attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();
            this._userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            this.InitializeComponent();

            this.AttachNavigation(this.PageHeader, this.PageFooter);

            this.InitPage();
        }

        /// <summary>
        /// Runs once from the constructor. It wires the chat bar's attachment strip, copies the
        /// navigation parameters, sets the title when one was passed, prepares Android input
        /// handling, and then starts the first data load. Any exception is only reported, so the
        /// page stays open even if this setup fails.
        /// </summary>
        protected override void InitPage()
        {
            try
            {
                // Connects the attachment service to the chat bar's attachment strip, so that what
                // the service holds can be shown and removed there.
                this._attachmentService.ConnectToAttachmentBar(this.ChatBar.GetAttachmentsBar());

                // The banner binds to the same view model so it can follow ShowingPopup, which
                // OnNewMessageReceived sets and the banner's click handler clears.
                this.NewMessageNotification.BindingContext = this.ViewModel;

                this.UpdateViewModelWithParams();

                // When the page was opened without a subject, the header keeps its default here.
                // GetViewModelDataFromApi_Async then looks the subject up, and SetOrUpdatePage_UI
                // applies it.
                if (!string.IsNullOrEmpty(this.ViewModel.ThreadSubject))
                {
                    this.PageHeader.Title = this.ViewModel.ThreadSubject;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Resize mode makes Android shrink the window when the keyboard opens instead
                    // of panning it, so the chat bar stays visible above the keyboard.
                    Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

                    // Removes the system notification carrying this thread's ID, since the thread
                    // is now open.
                    DependencyService.Get<IClearNotificationService>().ClearNotificationByID(this.ViewModel.ThreadID);
                }

                this.UpdatePageUIFromState();

                this.GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void InitViewModel()
        {
            this.ViewModel = new ChatPageViewModel();
        }

        /// <summary>
        /// Always resets the regular paging request to its defaults. Only a page opened from search
        /// results that also carries a reply ID switches to the latest-items request anchored on
        /// that reply. For example, JumpToReplyItemID 57 sets UseLatestThreadItems and
        /// GetLatestThreadItemsPaged.ItemID to 57. A search result without an ID falls back to
        /// normal paging.
        /// </summary>
        protected void UpdateViewModelWithParams()
        {
            try
            {
                this.ViewModel.ThreadID = this.PageParams.ThreadID;
                this.ViewModel.ThreadSubject = this.PageParams.ThreadSubject;
                this.ViewModel.ThreadCreatedOn = this.PageParams.ThreadCreatedOn;
                this.ViewModel.ThreadCreatedByUserID = this.PageParams.ThreadCreatedByUserID;

                this.ViewModel.GetThreadItemsPagedParam = this.ViewModel.DefaultPageParams();

                if (this.PageParams.FromSearchResults)
                {
                    if (this.PageParams.JumpToReplyItemID.HasValue)
                    {
                        this.ViewModel.UseLatestThreadItems = true;

                        this.ViewModel.GetLatestThreadItemsPaged = this.ViewModel.DefaultLatestParams();
                        this.ViewModel.GetLatestThreadItemsPaged.ItemID = this.PageParams.JumpToReplyItemID.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike the disconnected state, loading keeps FeatureView visible. This lets the hidden
        /// first pass in SetOrUpdatePage_UI lay out the list behind LoadingView. Loading and loaded
        /// differ only in LoadingView.
        /// </summary>
        protected override void SetLoadingState()
        {
            this.LoadingView.IsVisible = true;
            this.ErrorView.IsVisible = false;
            this.DisconnectedView.IsVisible = false;
            this.FeatureView.IsVisible = true;
        }

        protected override void SetLoadedState()
        {
            this.LoadingView.IsVisible = false;
            this.ErrorView.IsVisible = false;
            this.DisconnectedView.IsVisible = false;
            this.FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            this.LoadingView.IsVisible = false;
            this.ErrorView.IsVisible = false;
            this.DisconnectedView.IsVisible = true;
            this.FeatureView.IsVisible = false;
        }

        /// <summary>
        /// Full load, in a fixed order: coparent name info, then the thread subject if none is
        /// known, then one page of items. After that the badge is updated and the thread is
        /// announced as viewed. The subject is only replaced when the lookup succeeds and returns
        /// non-empty text. Any exception is reported and makes the load return false.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                await this._userDataManager.GetCoparentNameInfo();

                // Call to determine thread title if navigated without subject
                if (string.IsNullOrEmpty(this.ViewModel.ThreadSubject))
                {
                    var threadSubjectResult = await this._messagingApiService.GetThreadSubjectAsync(this.ViewModel.ThreadID);
                    if (threadSubjectResult.Success)
                    {
                        if (!string.IsNullOrEmpty(threadSubjectResult.Value.ToString()))
                        {
                            this.ViewModel.ThreadSubject = threadSubjectResult.Value.ToString();
                        }
                    }
                }

                // Calls for thread messages
                bool hasItems;

                // hasItems holds the success flag of the item request, not whether any items came
                // back. A successful empty thread still counts as true.
                if (this.ViewModel.UseLatestThreadItems)
                {
                    hasItems = await this.GetLatestThreadItemsPaged_Async();
                }
                else
                {
                    hasItems = await this.GetThreadItemsPaged_Async();
                }

                // Update badge count
                if (hasItems && this.PageParams.ThreadIsNew)
                {
                    // Lowers the conversation badge by one, for example from 3 to 2. Clearing
                    // ThreadIsNew keeps a later full reload of this same page from lowering it
                    // again.
                    this._badgeCountService.SetMessagesBadgeCount(AppSettings.ConversationBadgeCount - 1);

                    this.PageParams.ThreadIsNew = false;
                }

                // Published on every load that reaches this point and again in OnDisappearing.
                // Subscribers elsewhere receive the thread ID.
                MessagingCenter.Send(Application.Current, "UpdateThreadViewed", this.ViewModel.ThreadID);

                return hasItems;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        /// <summary>
        /// Reuses the current paging request without resetting it. After UpdateWithOlderItemsPaged
        /// has moved MostRecentTicks, this fetches the page before the oldest loaded item. It
        /// always uses the regular paged call, even when the page first loaded through the
        /// latest-items call.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await this.GetThreadItemsPaged_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                // Restoring the defaults drops any MostRecentTicks cursor, so the reset loads the
                // newest page again.
                this.ViewModel.GetThreadItemsPagedParam = this.ViewModel.DefaultPageParams();

                return await this.GetThreadItemsPaged_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // Runs first so CanLoadMore reflects the page just fetched, before the view model
            // processes it.
            this.MessagesCollectionView_ShouldLazyLoad();

            // An update only processes the newly fetched items. Putting them into the list is left
            // to InsertListViewModel in SetOrUpdatePage_UI.
            if (isUpdate)
            {
                this.ViewModel.ProcessThreadItems(true);
            }
            else if (isReset)
            {
                // A reset rebuilds both the items and the list source on the main thread. The
                // first load runs the same two calls on the caller's thread. Both pass the search
                // jump ID, which is null when there is none, so the view model can highlight that
                // reply.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    this.ViewModel.ProcessThreadItems(false);
                    this.ViewModel.ProcessListViewModel(false, highlightItemID: this.PageParams.JumpToReplyItemID);
                });
            }
            else
            {
                this.ViewModel.ProcessThreadItems(false);
                this.ViewModel.ProcessListViewModel(false, highlightItemID: this.PageParams.JumpToReplyItemID);
            }
        }

        /// <summary>
        /// A page shorter than PageSize means the oldest messages have been reached. With a
        /// PageSize of 20, a page of 12 items sets CanLoadMore to false, and LoadMoreStartCommand
        /// then stops asking. A full page of 20 keeps it true even if nothing older remains; the
        /// next, shorter page turns it off.
        /// </summary>
        private void MessagesCollectionView_ShouldLazyLoad()
        {
            try
            {
                if (this.ViewModel.ThreadItems.Count < this.ViewModel.GetThreadItemsPagedParam.PageSize)
                {
                    this.ViewModel.CanLoadMore = false;
                }
                else
                {
                    this.ViewModel.CanLoadMore = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task<bool> GetThreadItemsPaged_Async()
        {
            try
            {
                // Clearing first means ThreadItems only ever holds the most recently fetched page.
                // On failure it stays empty and the method returns false.
                this.ViewModel.ThreadItems.Clear();

                var result = await this._messagingApiService.GetThreadItemsPagedAsync(this.ViewModel.GetThreadItemsPagedParam);

                if (result.Success && result.Value != null)
                {
                    // The result is copied into a list before being added to ThreadItems.
                    this.ViewModel.ThreadItems.AddRange(result.Value.ToList());
                }

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        public async Task<bool> GetLatestThreadItemsPaged_Async()
        {
            try
            {
                this.ViewModel.ThreadItems.Clear();

                // Fetches the items around the reply set in GetLatestThreadItemsPaged.ItemID,
                // which is used when jumping in from search results. The items are taken from the
                // result's ThreadItems list.
                var result = await this._messagingApiService.GetLatestThreadItems(this.ViewModel.GetLatestThreadItemsPaged);

                if (result.Success)
                {
                    this.ViewModel.ThreadItems.AddRange(result.Value.ThreadItems);
                }

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        /// <summary>
        /// Acts only in the Loaded state. A non-update pass sets the title and scrolls. On the very
        /// first pass it also binds the list while it is hidden. An update pass inserts the older
        /// items and keeps the view near them.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (this.PageState == PageState.Loaded)
            {
                this.PageHeader.CoparentInitials = UserData.CoparentInitials;

                if (!isUpdate)
                {
                    if (!string.IsNullOrEmpty(this.ViewModel.ThreadSubject))
                    {
                        this.PageHeader.Title = this.ViewModel.ThreadSubject;
                    }

                    if (this.ChatPageCollectionView.ItemsSource == null)
                    {
                        // Begin initial jump through loading state to allow items to
                        // populate in hidden list so scrolling is not shown in the view
                        this.SetLoadingState();
                        // Opacity 0 keeps the list invisible while it fills and scrolls, and
                        // LoadingView is shown over it.
                        this.ChatPageCollectionView.Opacity = 0;

                        // The source is assigned only once, while ItemsSource is still null. Later
                        // changes reach the view through ListViewSource itself.
                        this.ChatPageCollectionView.ItemsSource = this.ViewModel.ListViewSource;

                        // The 50 ms wait runs off the UI thread. Everything after it touches
                        // views, so it is queued back onto the main thread.
                        BackgroundTaskHelper.Run(() =>
                        {
                            Thread.Sleep(50);

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // End jump through, display list in proper state
                                this.SetLoadedState();
                                this.ChatPageCollectionView.Opacity = 1;

                                if (this.PageParams.FromSearchResults)
                                {
                                    this.ChatPageCollectionView_ScrollToJumpToItemID();
                                }
                                else
                                {
                                    this.ChatPageCollectionView_ScrollToBottom();
                                }

                                // From here on, the PropertyChanged handlers for the list and
                                // FeatureView scroll to the bottom. Before this point their
                                // InitialJumpComplete check keeps them from scrolling.
                                this.ViewModel.InitialJumpComplete = true;
                                this.ChatPageCollectionView.IsTopLazyLoadEnabled = true;
                                // Subscribed only in this one-time branch, so the handler is
                                // attached once per page instance, and only after the first
                                // scroll. Until then, a top-load event from the list reaches no
                                // handler here.
                                this.ChatPageCollectionView.OnTopLoadMore += this.ChatPageCollectionView_OnTopLoadMore;
                            });
                        });
                    }

                    this.ChatPageCollectionView.IsRefreshing = false;

                    // This scroll runs immediately, ahead of the delayed one queued above. It is
                    // also the only scroll on later non-update passes, such as after a reset or
                    // after sending a reply.
                    if (this.PageParams.FromSearchResults)
                    {
                        this.ChatPageCollectionView_ScrollToJumpToItemID();
                    }
                    else
                    {
                        this.ChatPageCollectionView_ScrollToBottom();
                    }
                }
                else
                {
                    this.ChatPageCollectionView.IsRefreshing = false;

                    // The view model inserts the fetched items and passes the item to keep in view
                    // to ChatPageCollectionView_ScrollItemToTop.
                    this.ViewModel.InsertListViewModel(this.ChatPageCollectionView_ScrollItemToTop);

                    // When the update came from the top, the user stays at the inserted items;
                    // otherwise the list jumps to the newest message.
                    if (!this.ViewModel.UpdateFromTop)
                    {
                        this.ChatPageCollectionView_ScrollToBottom();
                    }
                }
            }
        }

        /// <summary>
        /// The list's top-load event, pull-to-refresh and the load-more command all lead to the
        /// same older-page request.
        /// </summary>
        private void ChatPageCollectionView_OnTopLoadMore(object sender, EventArgs e)
        {
            this.UpdateWithOlderItemsPaged();
        }

        // ***** PAGE EVENTS ***** //
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await this.PopPageAsync();
        }

        private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
        {
            // Subscriptions below tier 2 get the upgrade popup instead of a call screen. The video
            // call handler below makes the same check.
            if (UserData.ActiveSubscription.Tier < 2)
            {
                var upgradePlanPopup = new JaltaRix.Rebrand.Pages.Communication.Calling.UpgradePlanPopup();

                await this.ShowPopupPageAsync(upgradePlanPopup);
            }
            else
            {
                await this.PushPageAsync(new StartCallPage(ALRITRA.Core.Models.Calling.CallType.PhoneCall, this.PageParams.ThreadID), false);
            }
        }

        private async void PageHeader_ActionIcon2Event(object sender, EventArgs e)
        {
            if (UserData.ActiveSubscription.Tier < 2)
            {
                var upgradePlanPopup = new JaltaRix.Rebrand.Pages.Communication.Calling.UpgradePlanPopup();

                await this.ShowPopupPageAsync(upgradePlanPopup);
            }
            else
            {
                await this.PushPageAsync(new StartCallPage(ALRITRA.Core.Models.Calling.CallType.VideoCall, this.PageParams.ThreadID), false);
            }
        }

        private void ChatPageCollectionViewRefresher_Refreshing(object? sender, EventArgs e)
        {
            this.UpdateWithOlderItemsPaged();
        }

        private void UpdateWithOlderItemsPaged()
        {
            try
            {
                // The first item of the last fetched page is taken as the oldest. Its EntryDateUtc
                // ticks become the cursor, and the next regular request pages back from it. When
                // ThreadItems is empty, the cursor is left unchanged.
                var oldestThreadItem = this.ViewModel.ThreadItems.FirstOrDefault();

                if (oldestThreadItem != null)
                {
                    this.ViewModel.GetThreadItemsPagedParam.MostRecentTicks = oldestThreadItem.EntryDateUtc.Ticks;
                }

                // Hands the moved cursor to the page's update cycle, which uses
                // GetThreadItemsPagedParam as it now stands.
                this.UpdateViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChatPageCollectionView_ScrollToBottom()
        {
            try
            {
                // Scrolls without animation. Any exception is reported rather than thrown, because
                // this is called from many event handlers.
                this.ChatPageCollectionView.ScrollToBottom(ScrollToPosition.Start, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Centers the first list item whose ItemID equals JumpToReplyItemID. The method does
        /// nothing when the list is empty or no item matches, for example if that reply is not in
        /// the loaded page.
        /// </summary>
        private void ChatPageCollectionView_ScrollToJumpToItemID()
        {
            try
            {
                if (this.ViewModel.ListViewSource.Count == 0)
                {
                    return;
                }

                var threadItemToScroll = this.ViewModel.ListViewSource
                    .Where(x => x.ItemID == this.PageParams.JumpToReplyItemID)
                    .FirstOrDefault();

                if (threadItemToScroll != null)
                {
                    this.ChatPageCollectionView_ScrollToItem(threadItemToScroll, ScrollToPosition.Center);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChatPageCollectionView_ScrollToItem(ChatPageCollectionViewModel threadItem, ScrollToPosition position = ScrollToPosition.Start, bool animated = false)
        {
            // The scroll is queued to the main thread. The try sits inside the queued action
            // because the outer method has already returned by the time it runs.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    this.ChatPageCollectionView.ScrollTo(threadItem, position, animated);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// MakeVisible scrolls only as far as needed to show the item. This keeps the reading
        /// position near the older items that InsertListViewModel has just added.
        /// </summary>
        private void ChatPageCollectionView_ScrollItemToTop(ChatPageCollectionViewModel threadItem)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    this.ChatPageCollectionView.ScrollTo(threadItem, ScrollToPosition.MakeVisible, false);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// While typing, the footer is hidden and the bar's margin removed, so the chat bar sits
        /// directly on the resized window's bottom edge. The margin change also triggers
        /// ChatBar_PropertyChanged, which scrolls to the bottom.
        /// </summary>
        private void ChatBar_OnTextEditorFocused()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = false;
                    this.ChatBar.Margin = new Thickness(0);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChatBar_OnTextEditorUnfocused()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = true;
                    // Restores a bottom margin equal to the footer's height, so the bar sits above
                    // the footer again.
                    this.ChatBar.Margin = new Thickness(0, 0, 0, this.PageFooter.Height);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// When the chat bar's height changes, the bottom padding of FeatureView follows it, so the
        /// last message is not hidden behind the bar. For example, a 60-unit bar gives a padding of
        /// 62. That padding change in turn makes FeatureView_PropertyChanged scroll to the bottom.
        /// </summary>
        private void ChatBar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Values adjusted as a result of: https://github.com/xamarin/Xamarin.Forms/issues/5464
            if (e.PropertyName == ChatBar.HeightProperty.PropertyName)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.FeatureView.Padding = new Thickness(0, 0, 0, this.ChatBar.Height + 2);
                });
            }

            // A margin change means the footer was shown or hidden, so the list is moved back to
            // the newest message.
            if (e.PropertyName == ChatBar.MarginProperty.PropertyName)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.ChatPageCollectionView_ScrollToBottom();
                });
            }
        }

        /// <summary>
        /// Sends one reply. Blank text shows an alert before any dialog appears. Pending uploads
        /// are then checked and uploaded, pending vault items are added by ID, and the reply is
        /// posted. Chat text and attachments are cleared only after the post succeeds, so a failed
        /// send leaves them in place for a retry.
        /// </summary>
        private async void ChatBar_OnSendButtonClicked(string message)
        {
            IProgressDialog progressDialog = null;

            try
            {
                if (string.IsNullOrWhiteSpace(message))
                {
                    await this.DisplayAlert("Message Required", "Please enter a message.", "OK");

                    return;
                }

                // The loading dialog is hidden again on every later exit: upload failure, after
                // the post, and in the catch block.
                progressDialog = UserDialogs.Instance.Loading("", null, null, true, null);

                NewReplyParam nrp = new NewReplyParam
                {
                    Message = message,
                    ThreadID = this.ViewModel.ThreadID
                };

                // Each pending upload is checked first, and items that fail the check are skipped
                // without notice. An upload that fails stops the whole send before any reply is
                // posted.
                if (this._attachmentService != null && this._attachmentService.PendingUploadAttachments.Count > 0)
                {
                    var files = new List<MobileAttachment>();
                    foreach (var attachment in this._attachmentService.PendingUploadAttachments)
                    {
                        if (await this._attachmentService.ValidateAttachmentAsync(attachment))
                        {
                            (bool success, MobileAttachment imageData) = await _attachmentService.UploadAttachmentAsync(attachment, ContainerNames.UserAttachments);
                            if (!success)
                            {
                                progressDialog?.Hide();

                                // A failure with no data has already shown the service's own alert.
                                if (imageData != null)
                                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error",
                                        "Error while uploading attachment to server. Please try again.", "OK");

                                return;
                            }

                            // Only a successful upload reaches this point, and the data it
                            // returned is added.
                            files.Add(imageData);
                        }
                    }

                    // Set only when uploads were pending. If every item fails the check, this is
                    // an empty list.
                    nrp.Files = files;
                }

                if (this._attachmentService != null && this._attachmentService.PendingVaultAttachments.Count > 0)
                {
                    var vaultFilesIds = new List<int>();
                    // Vault items are already stored on the server, so only their ItemIDs are sent
                    // and nothing is uploaded.
                    foreach (var vaultItem in this._attachmentService.PendingVaultAttachments)
                    {
                        vaultFilesIds.Add(vaultItem.ItemID);
                    }

                    nrp.VaultFiles = vaultFilesIds;
                }

                var result = await this._messagingApiService.PostReplyAsync(nrp);

                progressDialog?.Hide();

                if (!result.Success)
                {
                    var errorCode = result.ErrorCode;

                    await this.DisplayAlert("Error Posting Reply", "Please try again.", "OK");

                    return;
                }

                this.ChatBar.Clear();
                this._attachmentService.Clear();

                SoundHelper.PlayMessageSentSound();

                // Resetting the paging request makes the reload fetch the newest page, which now
                // holds the reply just sent.
                this.ViewModel.GetThreadItemsPagedParam = this.ViewModel.DefaultPageParams();

                this.GetDataFromAPI();

                // Once a review has been requested, the sent counter stops growing. Until then,
                // each successful send adds one before ReviewHelper.AskForReview is called.
                if (AppSettings.MessagesSentReviewRequested)
                {
                    return;
                }

                AppSettings.MessagesSent += 1;

                await ReviewHelper.AskForReview();
            }
            catch (Exception ex)
            {
                progressDialog?.Hide();

                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChatBar_OnVaultAttachmentButton_Tapped()
        {
            try
            {
                await this._attachmentService.PickVaultAttachmentAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChatBar_OnFileAttachmentButton_Tapped()
        {
            try
            {
                await _attachmentService.PickFileAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Offers three sources in one sheet. Each option calls its own attachment service method,
        /// and the send handler later reads the service's pending lists.
        /// </summary>
        private void ChatBar_OnMediaLibraryAttachmentButton_Tapped()
        {
            try
            {
                var config = new ActionSheetConfig()
                    .SetCancel()
                    .Add("Use Camera", async () =>
                    {
                        await _attachmentService.TakePhotoAsync();
                    })
                    .Add("Photos", async () =>
                    {
                        await _attachmentService.PickPhotoAsync();
                    })
                    .Add("Videos", async () =>
                    {
                        await _attachmentService.PickVideoAsync();
                    });

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Tapping the banner reloads the thread and restores default paging and CanLoadMore. It
        /// also hides the banner, lowers the badge by one and, on Android, clears this thread's
        /// notification.
        /// </summary>
        private async void NewMessageNotification_Clicked(object? sender, EventArgs e)
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                this.GetDataFromAPI();

                this.ViewModel.GetThreadItemsPagedParam = this.ViewModel.DefaultPageParams();

                this.ViewModel.CanLoadMore = true;
                this.ViewModel.ShowingPopup = false;

                this._badgeCountService.SetMessagesBadgeCount(AppSettings.ConversationBadgeCount - 1);

                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IClearNotificationService>().ClearNotificationByID(this.ViewModel.ThreadID);
                }
            });
        }

        // ***** THREAD EVENTS ***** //
        public override void SubscribeToEvents()
        {
            // Keyed to this page instance. UnsubscribeFromEvents must use the same sender type,
            // argument type and message name to remove it.
            MessagingCenter.Subscribe<Application, NewThreadNotificationParam>(this, "NewMessageReceived", async (sender, param) =>
            {
                await this.OnNewMessageReceived(sender, param);
            });
        }

        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, NewThreadNotificationParam>(this, "NewMessageReceived");
        }

        async Task OnNewMessageReceived(Application app, NewThreadNotificationParam param)
        {
            try
            {
                // The badge is set to the server's unread thread count for every notification,
                // including those for other threads.
                this._badgeCountService.SetMessagesBadgeCount(param.UnreadThreadsCount);

                // if the notification popup is already being shown, return and don't do anything
                if (this.ViewModel.ShowingPopup)
                {
                    return;
                }

                // if the notification is for the current thread we're within
                if (param.ThreadID == this.ViewModel.ThreadID)
                {
                    // ShowingPopup drives the bound banner, so it is set on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // set showingpopup to true to show NewMessageNotification
                        this.ViewModel.ShowingPopup = true;
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                await this.DisplayAlert("Unexpected Error", "Unexpected Error while receiving a new message. Our support team has been notified.", "OK");
            }
        }
        // ***** THREAD EVENTS ***** //

        private void OnReplyTapped(ChatPageCollectionViewModel reply)
        {
            try
            {
                // Copies from the item it was given, as it stood when tapped. The item-selected
                // handler uses the ID-based overload instead.
                var config = new ActionSheetConfig()
                    .SetTitle("Message Options")
                    .SetCancel()
                    .Add("Copy Message Text", async () => await CopyToClipboardAsync(reply));

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OnReplyTapped(int itemID)
        {
            try
            {
                // Passes only the ID, so the item is looked up again in ListViewSource when the
                // copy action runs.
                var config = new ActionSheetConfig()
                    .SetTitle("Message Options")
                    .SetCancel()
                    .Add("Copy Message Text", async () => await CopyToClipboardAsync(itemID));

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task CopyToClipboardAsync(ChatPageCollectionViewModel reply)
        {
            try
            {
                await Clipboard.SetTextAsync(reply.Message);

                // The toast appears at the bottom with white text on light green. The ID-based
                // overload below shows the same toast.
                var toastConfig = new ToastConfig("Copied")
                {
                    Icon = "check.png",
                    Position = ToastPosition.Bottom,
                    MessageTextColor = System.Drawing.Color.White,
                    BackgroundColor = System.Drawing.Color.LightGreen
                };

                UserDialogs.Instance.Toast(toastConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task CopyToClipboardAsync(int itemID)
        {
            try
            {
                var reply = this.ViewModel.ListViewSource
                    .Where(x => x.ItemID == itemID)
                    .FirstOrDefault();

                // If no item with that ID remains in the list, nothing is copied and no toast is
                // shown.
                if (reply is not null)
                {
                    await Clipboard.SetTextAsync(reply.Message);

                    var toastConfig = new ToastConfig("Copied")
                    {
                        Icon = "check.png",
                        Position = ToastPosition.Bottom,
                        MessageTextColor = System.Drawing.Color.White,
                        BackgroundColor = System.Drawing.Color.LightGreen
                    };

                    UserDialogs.Instance.Toast(toastConfig);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Each open first requests a link for the item's file through GetSasUrlAsync. Images open
        /// in a popup viewer. Any other file gets an action sheet with a download option, whose
        /// label differs on iOS. A failed request only alerts and stops.
        /// </summary>
        async Task OpenAttachmentViewerAsync(ChatPageCollectionViewModel threadItem)
        {
            try
            {
                var apiResult = await this._myAttachmentApiService.GetSasUrlAsync(threadItem.ItemID);

                if (!apiResult.Success)
                {
                    await UserDialogs.Instance.AlertAsync("Attachment Error",
                        "Unable to retrieve the attachment from the server. Please try again.", "OK");

                    return;
                }

                var attachmentUrl = apiResult.Value.ToString();
                // The decision rests on the file name's extension. For example, "report.pdf" gives
                // ".pdf", and if IsImageFormat rejects that, the download sheet is shown.
                var isImageType = AttachmentHelper.IsImageFormat(Path.GetExtension(threadItem.FileName));

                if (isImageType)
                {
                    var attachmentViewerPage = new JaltaRix.Pages.Communication.Messaging.AttachmentViewerPage(threadItem, attachmentUrl);

                    await this.ShowPopupPageAsync(attachmentViewerPage);

                    this.ViewModel.ShowingPopup = false;
                }
                else
                {
                    var downloadText = Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";

                    var config = new ActionSheetConfig()
                        .SetCancel()
                        .Add(downloadText, async () =>
                        {
                            await this.AttemptDownloadAsync(attachmentUrl, threadItem.FileName, threadItem.ItemID, threadItem.ThreadID, false);
                        });

                    UserDialogs.Instance.ActionSheet(config);

                    this.ViewModel.ShowingPopup = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        async Task AttemptDownloadAsync(string url, string fileName, int? itemID = null, int? threadID = null, bool? isFromLibrary = null)
        {
            try
            {
                // The progress text wraps the file name in quotes, for example Downloading
                // "report.pdf".
                await DownloadHelper.AttemptAttachmentDownloadAsync("Downloading \"" + fileName + "\".", url, fileName, itemID, threadID, isFromLibrary);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task NavigateToPhoneCallAsync(int ItemID)
        {
            try
            {
                // Only Android and iOS have a call details page. On any other platform, tapping a
                // phone call item does nothing.
                if (Device.RuntimePlatform == Device.Android)
                {
                    await this.PushPageAsync(new Pages.Communication.Calling.PhoneCalling.AndroidCallDetailsPage(ItemID, false), false);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    await this.PushPageAsync(new Pages.Communication.Calling.PhoneCalling.IOSCallDetailsPage(ItemID, false), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task NavigateToVideoCallAsync(int ItemID)
        {
            try
            {
                // Video calls and voicemails open the same details page; only the CallType passed
                // to it differs.
                await this.PushPageAsync(new Pages.Communication.Calling.VideoCalling.VideoCallDetailsPage(ItemID, ALRITRA.Core.Models.Calling.CallType.VideoCall), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task NavigateToVoicemailAsync(int ItemID)
        {
            try
            {
                await this.PushPageAsync(new Pages.Communication.Calling.VideoCalling.VideoCallDetailsPage(ItemID, ALRITRA.Core.Models.Calling.CallType.Voicemail), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChatPageCollectionView_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change of height, such as the keyboard resizing the window, or a new ItemsSource
            // moves the list back to the newest message. This happens only after the first hidden
            // scroll has finished.
            if (e.PropertyName == nameof(ChatPageCollectionView.Height)
                || e.PropertyName == nameof(ChatPageCollectionView.ItemsSource))
            {
                if (this.PageState == PageState.Loaded && this.ViewModel.InitialJumpComplete)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.ChatPageCollectionView_ScrollToBottom();
                    });
                }
            }
        }

        private void FeatureView_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fires after ChatBar_PropertyChanged has changed the padding, keeping the newest
            // message above the chat bar.
            if (e.PropertyName == nameof(FeatureView.Padding))
            {
                if (this.PageState == PageState.Loaded && this.ViewModel.InitialJumpComplete)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.ChatPageCollectionView_ScrollToBottom();
                    });
                }
            }
        }

        private async void PageHeader_OnTitleTapped(object sender, EventArgs e)
        {
            // The popup receives this page's view model.
            await this.ShowPopupPageAsync(new MessageDetailsPopup(this.ViewModel));
        }

        private void ChatBar_OnAttachmentDeleted_Tapped(AttachmentsCollectionViewModel attachment)
        {
            // Deleting a chip in the chat bar's strip removes that attachment from the service, so
            // it is not sent with the next reply.
            this._attachmentService.RemoveDisplayedAttachment(attachment);
        }

        protected override void OnDisappearing()
        {
            // Also sent on leaving the page, so the thread is marked viewed even if no load has
            // completed.
            MessagingCenter.Send(Application.Current, "UpdateThreadViewed", this.ViewModel.ThreadID);

            base.OnDisappearing();
        }

        private async void ChatPageCollectionView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem back to null below raises this event again. This check ends
                // that second call straight away.
                if (e.SelectedItem == null)
                {
                    return;
                }

                if (e.SelectedItem is ChatPageCollectionViewModel threadItem)
                {
                    // Replies open the copy sheet, files open the viewer, and calls and voicemails
                    // open their details pages. Any other item type is ignored, but its selection
                    // is still cleared.
                    switch (threadItem.ItemType)
                    {
                        case ThreadItemType.Message_Reply:

                            this.OnReplyTapped(threadItem.ItemID);

                            break;

                        case ThreadItemType.FileItem:

                            await this.OpenAttachmentViewerAsync(threadItem);

                            break;

                        case ThreadItemType.PhoneCall:

                            await this.NavigateToPhoneCallAsync(threadItem.ItemID);

                            break;

                        case ThreadItemType.VideoCall:

                            await this.NavigateToVideoCallAsync(threadItem.ItemID);

                            break;

                        case ThreadItemType.Voicemail:

                            await this.NavigateToVoicemailAsync(threadItem.ItemID);

                            break;
                    }
                }

                // Clearing the selection lets the same item be tapped again.
                this.ChatPageCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChatPageCollectionView_LoadMoreStartCommand(object sender, EventArgs e)
        {
            try
            {
                // Older pages are requested only once the page has loaded, the list has items, and
                // the last page was full as judged by MessagesCollectionView_ShouldLazyLoad.
                if (this.PageState == PageState.Loaded
                    && this.ViewModel.ListViewSource.Any()
                    && this.ViewModel.CanLoadMore)
                {
                    this.UpdateWithOlderItemsPaged();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
