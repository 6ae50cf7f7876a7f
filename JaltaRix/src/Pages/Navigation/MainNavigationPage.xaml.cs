/*
 * Hosts the app's main flyout shell, with a sidebar as the flyout and a navigation-wrapped detail
 * page, and relays app-wide MessagingCenter messages to UI actions such as toasts, popups,
 * navigation and exit. The constructor resolves services, subscribes to messages, builds the
 * flyout and detail, and starts a resume refresh in the background. OnDisappearing removes the
 * subscriptions and OnAppearing restores them, with the EventsSubscribed flag keeping the two in
 * step. The resume refresh updates terms-of-service state, badge counts, pending video calls, push
 * registration and branding. Its messages (such as "ShowTOSPopup") come back through the same
 * subscriptions.
 */
using System;
using JaltaRix.Managers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Pages.Communication.Messaging;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Models.Messaging;
using JaltaRix.Models.Calendar;
using ALRITRA.Core.Models.Messaging;
using JaltaRix.Interfaces;
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.Models.VideoCalling;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using JaltaRix.Services.Interfaces;
using JaltaRix.Classes.Navigation;
using Rg.Plugins.Popup.Services;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.DTOs;
using JaltaRix.Services;
using JaltaRix.Pages.Account;
using JaltaRix.Data;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainNavigationPage : FlyoutPage
    {
        /// <summary>
        /// Services come from Startup.ServiceProvider through GetService, which returns null for an
        /// unregistered type rather than throwing, so a missing registration only fails when the
        /// field is first used.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;
        private readonly BadgeCountManager _badgeCountService;
        private readonly AppVersionApiService _appVersionApiService;
        private readonly VideoCallingApiService _videoCallingApiService;
        private readonly UserDataManager _userDataManager;
        private readonly IBackgroundTaskService _backgroundTaskService;
        private readonly IMainNavigationService _mainNavigationService;

        /// <summary>
        /// Set only through the "SetEntryFocused" message. While true, new-message and generic
        /// toasts are not shown.
        /// </summary>
        private bool EntryFocused { get; set; }
        /// <summary>
        /// Tracks whether the MessagingCenter handlers are attached, so OnAppearing does not add
        /// them twice and OnDisappearing only removes them once.
        /// </summary>
        private bool EventsSubscribed { get; set; }
        private bool ResetPopupPlugin { get; set; }

        /// <summary>
        /// Passing overrideDetailPage replaces the default messages page as the first detail page.
        /// useNewUI only turns off the swipe gesture that opens the flyout.
        /// </summary>
        public MainNavigationPage(Xamarin.Forms.Page overrideDetailPage = null, bool useNewUI = false)
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();
            _appVersionApiService = Startup.ServiceProvider.GetService<AppVersionApiService>();
            _videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _mainNavigationService = Startup.ServiceProvider.GetService<IMainNavigationService>();
            _backgroundTaskService = Startup.ServiceProvider.GetService<IBackgroundTaskService>();

            // InitializeComponent must run before the flyout and detail are assigned and before
            // any handler can touch the XAML-defined page.
            InitializeComponent();

            // Subscribing here, not just in OnAppearing, lets messages sent during start-up reach
            // the page before it first appears.
            SubscribeAllEvents();

            InitFlyoutDetail(overrideDetailPage, useNewUI);

            // The resume refresh does network calls, so it runs through the background task
            // service and does not block construction. Its results reach the UI later through
            // MessagingCenter and settings.
            _backgroundTaskService.Run(async () => await OnResume_Async());
        }

        /// <summary>
        /// async void, so the caller cannot await it. Any failure while building the flyout or
        /// detail is reported, and the app is then exited through the navigation service.
        /// </summary>
        private async void InitFlyoutDetail(Xamarin.Forms.Page overrideDetailPage = null, bool useNewUI = false)
        {
            try
            {
                Flyout = new SidebarPage();

                if (useNewUI)
                {
                    // With the new UI, the sidebar cannot be swiped open and can only be shown in
                    // code.
                    IsGestureEnabled = false;
                }

                if (overrideDetailPage != null)
                {
                    Detail = NavigationPageHelper.Create(overrideDetailPage);
                }
                else
                {
                    // With no override, the detail starts on the messages page with default
                    // parameters.
                    Detail = NavigationPageHelper.Create(new MessagesPage(new MessagesPageParams()));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await _mainNavigationService.ExitApplicationAsync(true, false);
            }
        }

        /// <summary>
        /// Each handler uses the message name as its key. UnsubscribeAllEvents must use the same
        /// sender type, argument type and name, or that handler stays attached.
        /// </summary>
        private void SubscribeAllEvents()
        {
            MessagingCenter.Subscribe<Application, bool>(this, "SetEntryFocused", (sender, focused) =>
            {
                SetEntryFocused(focused);
            });

            MessagingCenter.Subscribe<Application, NewThreadNotificationParam>(this, "NewMessageToast", async (sender, param) =>
            {
                await ShowNewMessageToast(param);
            });

            MessagingCenter.Subscribe<Application, NewCalendarNotificationParam>(this, "NewCalendarToast", async (sender, param) =>
            {
                await ShowNewCalendarToast(param);
            });

            MessagingCenter.Subscribe<Application, string>(this, "ShowToastNotification", async (sender, message) =>
            {
                await ShowToastNotification(message);
            });

            MessagingCenter.Subscribe<Application>(this, "ShowTOSPopup", (sender) =>
            {
                ShowTOSPopup();
            });

            MessagingCenter.Subscribe<Application>(this, "NavigateToManageSubscription", (sender) =>
            {
                NavigateToManageSubscription();
            });

            // The int argument is ignored. Only the message itself triggers opening the files
            // location.
            MessagingCenter.Subscribe<Application, int>(this, "NavigateToFilesApp", async (sender, param) =>
            {
                await NavigateToFilesApp();
            });

            MessagingCenter.Subscribe<Application, bool>(this, "DownloadComplete", async (sender, success) =>
            {
                await DownloadComplete(sender, success);
            });

            // Both exit messages call ExitApplicationAsync. They differ only in its second
            // argument: false here, true for "ForceExitApplication".
            MessagingCenter.Subscribe<Application>(this, "ExitApplication", async (sender) =>
            {
                await _mainNavigationService.ExitApplicationAsync(true, false);
            });

            MessagingCenter.Subscribe<Application>(this, "ForceExitApplication", async (sender) =>
            {
                await _mainNavigationService.ExitApplicationAsync(true, true);
            });

            // Set after every Subscribe call has run, so a later OnAppearing will not subscribe
            // again.
            EventsSubscribed = true;
        }

        /// <summary>
        /// Failures while unsubscribing are reported and then ignored. The flag is still cleared
        /// afterwards, so the next OnAppearing subscribes again.
        /// </summary>
        private void UnsubscribeAllEvents()
        {
            try
            {
                MessagingCenter.Unsubscribe<Application, bool>(this, "SetEntryFocused");
                MessagingCenter.Unsubscribe<Application, NewThreadNotificationParam>(this, "NewMessageToast");
                MessagingCenter.Unsubscribe<Application, NewCalendarNotificationParam>(this, "NewCalendarToast");
                MessagingCenter.Unsubscribe<Application, string>(this, "ShowToastNotification");
                MessagingCenter.Unsubscribe<Application>(this, "ShowTOSPopup");
                MessagingCenter.Unsubscribe<Application>(this, "NavigateToManageSubscription");
                MessagingCenter.Unsubscribe<Application, int>(this, "NavigateToFilesApp");
                MessagingCenter.Unsubscribe<Application, bool>(this, "DownloadComplete");
                MessagingCenter.Unsubscribe<Application>(this, "ExitApplication");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            EventsSubscribed = false;
        }

        /// <summary>
        /// async void lifecycle override. Its exceptions are caught here because nothing can await
        /// it.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Restores the handlers removed by OnDisappearing when the page becomes visible
                // again.
                if (!EventsSubscribed)
                {
                    SubscribeAllEvents();
                }

                base.OnAppearing();

                // A null result means the check gave no answer. Only an explicit false sends the
                // user to the outdated-version page, so a failed or unknown check does not block
                // the app.
                var versionCheckResult = await _appVersionApiService.VersionCheckAsync(true);

                if (versionCheckResult.HasValue && versionCheckResult.Value == false)
                {
                    App.ShowOutdatedPage();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (EventsSubscribed)
            {
                UnsubscribeAllEvents();
            }
        }

        /// <summary>
        /// Refreshes the sidebar only when the flyout is being shown, not when it closes. The badge
        /// counts are read from AppSettings, which the badge manager and resume refresh keep
        /// current.
        /// </summary>
        private void RootPage_IsPresentedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Flyout is SidebarPage sidebarPage && IsPresented)
                {
                    sidebarPage.LoadSidebarIcons();

                    sidebarPage.UpdateMessagesBadgeCount(AppSettings.ConversationBadgeCount);
                    sidebarPage.UpdateCalendarBadgeCount(AppSettings.CalendarBadgeCount);
                    sidebarPage.UpdatePaymentsBadgeCount(AppSettings.PaymentsBadgeCount);
                    sidebarPage.UpdateBetaToggleVisibility();

                    // The review prompt is fire-and-forget on the thread pool, so opening the
                    // flyout is not delayed. Its result and any exception are not observed here.
                    _ = Task.Run(async () => await ReviewHelper.AskForReview());
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Queues the change on the main thread and returns at once, so it can be called from any
        /// thread. Closing the flyout first makes the new detail visible straight away.
        /// </summary>
        public void SetDetailPage(Page page, bool animated = false)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    IsPresented = false;
                    Detail = NavigationPageHelper.Create(page);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Same work as SetDetailPage, but the returned task completes only after the main thread
        /// has swapped the detail, so callers can act on the new page.
        /// </summary>
        public async Task SetDetailPage_Async(Page page, bool animated = false)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                try
                {
                    IsPresented = false;
                    Detail = NavigationPageHelper.Create(page);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Pushes onto the current detail's navigation stack. This only works while Detail is a
        /// navigation page, as built by NavigationPageHelper.Create.
        /// </summary>
        public async Task Detail_PushAsync(Page page)
        {
            try
            {
                await Detail.Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only iOS and Android push the modal page. On any other runtime platform nothing is
        /// pushed and no error is raised.
        /// </summary>
        public async Task Detail_PushModalAsync(Page page)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Detail.Navigation.PushModalAsync(page);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    await Detail.Navigation.PushModalAsync(page);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A threadID wins over thread. When threadID is null, the thread object, which may itself
        /// be null, is passed on instead.
        /// </summary>
        public void Flyout_NavToMessages(int? threadID = null, MessagingThread thread = null)
        {
            try
            {
                // If Flyout is not a SidebarPage, the cast gives null, and the resulting
                // NullReferenceException is caught and reported below.
                var sidebarPage = Flyout as SidebarPage;

                if (threadID.HasValue)
                {
                    sidebarPage.NavigateToMessages(threadID.Value, null);
                }
                else
                {
                    sidebarPage.NavigateToMessages(null, thread);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void Flyout_NavToAccountSettings()
        {
            try
            {
                (Flyout as SidebarPage).NavigateToAccountSettings();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void Flyout_NavChangePassword()
        {
            try
            {
                (Flyout as SidebarPage).NavigateToChangePassword();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void NavigateToManageSubscription()
        {
            try
            {
                var sidebarPage = Flyout as SidebarPage;

                // Clears the selection in every sidebar group, so no menu entry stays highlighted
                // while the detail shows the subscription settings page.
                sidebarPage.DeselectAllCommunications();
                sidebarPage.DeselectAllRecords();
                sidebarPage.DeselectAllMyAccount();

                // The true argument opens the account settings page in its subscription-management
                // mode. That page is then made the new detail root.
                AccountSettingsPage accountSettingsPage = new AccountSettingsPage(true);
                SetDetailPage(accountSettingsPage, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task NavigateToFilesApp()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS, the app's Documents path is opened through the shareddocuments URL
                    // scheme, which shows this app's folder in the Files app. TryOpenAsync returns
                    // false, without throwing, if the URL cannot be opened.
                    var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                    await Xamarin.Essentials.Launcher.TryOpenAsync($"shareddocuments://{path}");
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android, opening the downloads folder is delegated to the platform
                    // implementation of INativeActivity, resolved through DependencyService.
                    var nativeActivity = Xamarin.Forms.DependencyService.Get<INativeActivity>();
                    nativeActivity.OpenDownloadsFolder();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task ShowNewMessageToast(NewThreadNotificationParam param)
        {
            try
            {
                // The messages badge is updated before any check, so the count stays right even
                // when the toast itself is suppressed or toasts are turned off.
                _badgeCountService.SetMessagesBadgeCount(param.UnreadThreadsCount);

                if (AppSettings.ToastNotificationsEnabled)
                {
                    if (EntryFocused)
                    {
                        return;
                    }

                    // A popup already on screen suppresses the toast, so toasts never stack on top
                    // of dialogs.
                    if (PopupNavigation.Instance.PopupStack != null && PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        return;
                    }

                    var navigationPage = Detail as NavigationPage;
                    if (navigationPage == null)
                    {
                        return;
                    }

                    // The decision uses the navigation stack's root page, not the top page. Pages
                    // pushed on top of a root do not change the outcome.
                    var currentPage = navigationPage.RootPage;
                    if (currentPage == null)
                    {
                        return;
                    }

                    // No toast while the root is a messaging list, a message view, a video call or
                    // a chat page, where the new message is already in view.
                    if (currentPage.GetType() != typeof(MessagesPage) &&
                        currentPage.GetType() != typeof(ViewMessagePage) &&
                        currentPage.GetType() != typeof(VideoCallPage) &&
                        currentPage.GetType() != typeof(Rebrand.Pages.Communication.Messaging.MessagingHistoryPage) &&
                        currentPage.GetType() != typeof(Rebrand.Pages.Communication.Messaging.ChatPage))
                    {
                        if (AppSettings.UseNewBranding)
                        {
                            // New branding shows the toast bar, and tapping it opens the chat for
                            // that thread through the navigation service.
                            await NavigationHelper.PushPopupAsync(
                                new NewMessageToastBar(async () =>
                                {
                                    await _mainNavigationService.NavigateToChatPageAsync(param.ThreadID, null, true);
                                }),
                                false, false, false);
                        }
                        else
                        {
                            // Old branding shows a generic toast popup. Tapping it goes to the
                            // thread through the flyout messages route, and the popup also
                            // receives the thread id.
                            await NavigationHelper.PushPopupAsync(new ToastPopup("New Message", "View Now", "comments_solid_white.png",
                                async () =>
                                {
                                    _mainNavigationService.Flyout_NavToMessages(param.ThreadID, null);
                                },
                                param.ThreadID),
                            false, false, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Despite the name, only the calendar badge is updated and no toast is shown. It returns a
        /// completed task so the message handler can await it like the others.
        /// </summary>
        private Task ShowNewCalendarToast(NewCalendarNotificationParam param)
        {
            try
            {
                _badgeCountService.SetCalendarBadgeCount(param.UnseenEventsCount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return Task.CompletedTask;
        }

        public async Task DownloadComplete(object sender, bool success)
        {
            try
            {
                // The background download is marked complete first, whether or not it succeeded,
                // so the platform download task is released even if showing the result fails.
                var backgroundDownloadService = Xamarin.Forms.DependencyService.Get<IBackgroundDownloadService>();
                backgroundDownloadService.SetDownloadTaskComplete();

                if (success)
                {
                    if (AppSettings.UseNewBranding)
                    {
                        // With new branding, the result is forwarded as another message carrying
                        // the success flag, and no popup is pushed from here.
                        MessagingCenter.Send(Application.Current, "DownloadCompleteToast", success);
                    }
                    else
                    {
                        // The last argument is a message name. Tapping "View Now" sends
                        // "NavigateToFilesApp", which this page's own subscription turns into
                        // NavigateToFilesApp.
                        await NavigationHelper.PushPopupAsync(new ToastPopup("Download Complete!", "View Now", "check.png", "NavigateToFilesApp"));
                    }

                    // Logging happens only on success. The argument is always true at this point.
                    await backgroundDownloadService.LogSuccessfulAttachmentRequestAsync(success);
                }
                else
                {
                    if (AppSettings.UseNewBranding)
                    {
                        MessagingCenter.Send(Application.Current, "DownloadCompleteToast", success);
                    }
                    else
                    {
                        // Old-branding failures use a three-second toast at the bottom of the
                        // screen, with colors converted from Xamarin.Forms to System.Drawing as
                        // Acr.UserDialogs requires.
                        var toastConfig = new ToastConfig("Error downloading file, please try again.");
                        toastConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("D1EDE3");
                        toastConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("1E1E1E");
                        toastConfig.Position = ToastPosition.Bottom;
                        toastConfig.Duration = TimeSpan.FromSeconds(3);

                        UserDialogs.Instance.Toast(toastConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Has the same routing as Flyout_NavToMessages: a threadID takes priority over the thread
        /// object, and both go through the sidebar's messages navigation.
        /// </summary>
        public void NavigateToChatPage(int? threadID = null, MessagingThread thread = null)
        {
            try
            {
                var sidebarPage = Flyout as SidebarPage;

                if (threadID.HasValue)
                {
                    sidebarPage.NavigateToMessages(threadID.Value, null);
                }
                else
                {
                    sidebarPage.NavigateToMessages(null, thread);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks run in order: focused entry, then an open popup, then the toast setting. Any one
        /// of them silently drops the message.
        /// </summary>
        private async Task ShowToastNotification(string message)
        {
            try
            {
                if (EntryFocused)
                {
                    return;
                }

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    return;
                }

                if (AppSettings.ToastNotificationsEnabled)
                {
                    await NavigationHelper.PushPopupAsync(new ToastPopup(message), false, false, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The popup is pushed on the main thread because the "ShowTOSPopup" message can be sent
        /// from OnResume_Async, which runs as a background task. MessagingCenter calls handlers on
        /// the sender's thread.
        /// </summary>
        private void ShowTOSPopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationHelper.PushPopupAsync(new TermsOfServicePopover(), false, false, false);
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetEntryFocused(bool focused)
        {
            EntryFocused = focused;
        }

        /// <summary>
        /// Runs from the constructor in the background. Each of the three network blocks re-checks
        /// connectivity, detail navigation and login, so a change partway through skips the blocks
        /// that follow. The branding sync at the end runs regardless of those checks.
        /// </summary>
        public async Task OnResume_Async()
        {
            try
            {
                if (App.HasConnectivity() && _mainNavigationService.HasFlyoutDetailNavigation && _mainNavigationService.IsUserLoggedIn)
                {
                    // Called first so UserData.TosAccepted is filled in if empty. A null value
                    // after this means the status is unknown, and no popup is shown.
                    await _userDataManager.TosAcceptedEmptyCheck();

                    if (UserData.TosAccepted.HasValue)
                    {
                        if (UserData.TosAccepted == false)
                        {
                            MessagingCenter.Send(Application.Current, "ShowTOSPopup");
                        }
                    }

                    // The beta toggle setting is overwritten only on a successful call. On failure
                    // it keeps its previous value.
                    var toggleResult = await _myAccountApiService.GetBetaToggleAvailability();
                    if (toggleResult.Success)
                    {
                        AppSettings.IsBetaToggleAvailable = toggleResult.Value;
                    }

                    // Badge counts are refreshed only when the missing user data was fetched
                    // successfully. After ConfigureAwait(false), the code below may run off the
                    // main thread.
                    var validationStatus = await _userDataManager.FetchMissingDataAsync(true, false, false).ConfigureAwait(false);
                    if (validationStatus)
                    {
                        var newChatsToast = await _badgeCountService.UpdateMessagesBadgeCountAsync().ConfigureAwait(false);
                        // A true result from the messages badge update triggers a
                        // conversation-list refresh through MessagingCenter.
                        if (newChatsToast)
                        {
                            MessagingCenter.Send<Application>(Application.Current, "RefreshConversations");
                        }
                        _ = await _badgeCountService.UpdateCalendarBadgeCountAsync().ConfigureAwait(false);
                        _ = await _badgeCountService.UpdatePaymentsBadgeCountAsync().ConfigureAwait(false);
                    }
                }

                if (App.HasConnectivity() && _mainNavigationService.HasFlyoutDetailNavigation && _mainNavigationService.IsUserLoggedIn)
                {
                    // An incoming call notification that was never accepted by the time of resume
                    // is reported to the server as declined and then cleared, so it is not handled
                    // again on the next resume.
                    if (App.VideoCallingService.Notification != null && App.VideoCallingService.Notification.Accepted == false)
                    {
                        var request = new UpdateVideoCallStatusRequest
                        {
                            VideoCallId = App.VideoCallingService.Notification.VideoCallID,
                            NewStatus = VideoCallStatus.Declined
                        };

                        await _videoCallingApiService.UpdateVideoCallStatusAsync(request).ConfigureAwait(false);
                        App.VideoCallingService.ClearIncomingVideoCallNotification();
                    }
                }

                if (App.HasConnectivity() && _mainNavigationService.HasFlyoutDetailNavigation && _mainNavigationService.IsUserLoggedIn)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // The duplicate-subscription check is run only on iOS.
                        App.GetDuplicateSubscriptionError();
                    }

                    // Push registration is wrapped in a Func and handed to
                    // BackgroundTaskHelper.TryRun, so this method does not wait for it.
                    var task = new Func<Task>(async () => await PushNotificationHelper.Register_Async());
                    BackgroundTaskHelper.TryRun(task);
                }

                // A null server value leaves branding unchanged. If it differs from the local
                // setting, the setting is overwritten, and the main page is rebuilt on the main
                // thread so the new branding takes effect. For example, server true and local
                // false sets UseNewBranding to true and rebuilds.
                if (UserData.BrandConsistencyEnabled != null)
                {
                    if (UserData.BrandConsistencyEnabled != AppSettings.UseNewBranding)
                    {
                        AppSettings.UseNewBranding = (bool)UserData.BrandConsistencyEnabled;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _mainNavigationService.MainPage_SetStartup(false);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
