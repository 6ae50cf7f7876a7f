/*
 * Decides which root page the app shows, and routes navigation inside the app once the user is
 * logged in. At launch it reads the stored login state: a logged-out user gets onboarding or
 * login, and a logged-in user has subscription and account-match status checked through the user
 * data manager. That check leads to the match-account page or to the main flyout page, which may
 * open straight into a pending video call. HasFlyoutDetailNavigation records whether the flyout
 * page is the root: SetMainNavigationPage sets it, every MainPage_Set method clears it, and most
 * detail and flyout calls do nothing while it is false. Sign-out revokes the refresh token, clears
 * user settings in a platform-specific way, shows login and empties the popup stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using JaltaRix.Classes.Navigation;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Pages.Navigation;
using JaltaRix.Rebrand.Login;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.AttachmentLibrary;
using JaltaRix.Rebrand.Pages.Calendar;
using JaltaRix.Rebrand.Pages.Communication.Calling;
using JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Rebrand.Pages.Communication.Messaging;
using JaltaRix.Rebrand.Pages.InfoLibrary;
using JaltaRix.Rebrand.Pages.Journal;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Pages.Payments;
using JaltaRix.Rebrand.Pages.Records;
using JaltaRix.Rebrand.Pages.Vault;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaltaRix.Services
{
    // This class just handles the main navigation mostly and that's it
    public class MainNavigationService : IMainNavigationService
    {
        #region Private Variables

        /// <summary>
        /// Assigned only inside the main-thread callback queued by SetMainNavigationPage.
        /// HasFlyoutDetailNavigation becomes true before that callback runs, so for a short window
        /// the flag is already set while this field still holds the previous page or null.
        /// </summary>
        private MainNavigationPage _mainNavigationPage = null;

        /// <summary>
        /// These static fields are filled by the instance constructor. Each construction overwrites
        /// them, so all instances share the dependencies passed to the most recently built one.
        /// </summary>
        private static IEventTrackingService _eventTrackingService = null;
        private static IVideoCallingService _videoCallingService = null;
        private static IMenuNavigationService _menuNavigationService = null;
        private static IBackgroundTaskService _backgroundTaskService = null;

        /// <summary>
        /// Used only by the logged-in startup path, to refresh subscription info and the
        /// account-match status.
        /// </summary>
        private static UserDataManager _userDataManager = null;

        #endregion

        #region Properties

        /// <summary>
        /// Both a non-empty stored auth token and the LoggedIn flag are required. The clear methods
        /// reset both, so after any of them this returns false.
        /// </summary>
        public bool IsUserLoggedIn {
            get {
                return !String.IsNullOrEmpty(AppSettings.AuthToken) && AppSettings.LoggedIn;
            }
        }

        /// <summary>
        /// True while the flyout main page is the root or is queued to become it. Detail and flyout
        /// methods that check it do nothing while it is false. EnterApplication returns early while
        /// it is true.
        /// </summary>
        public bool HasFlyoutDetailNavigation { get; set; } = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Resolved through dependency injection. The arguments are only stored in the static
        /// fields above, so nothing is called here.
        /// </summary>
        public MainNavigationService(IVideoCallingService videoCallingService, IMenuNavigationService menuNavigationService, 
                                     IBackgroundTaskService backgroundTaskService, IEventTrackingService eventTrackingService, UserDataManager userDataManager)
        {
            _videoCallingService = videoCallingService;
            _menuNavigationService = menuNavigationService;
            _backgroundTaskService = backgroundTaskService;
            _eventTrackingService = eventTrackingService;
            _userDataManager = userDataManager;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Launch entry point. It returns false only when an exception escapes. The logged-out
        /// branch returns true once the page swap is queued, before the swap has run on the main
        /// thread.
        /// </summary>
        public async Task<bool> OnAppStartup(bool resetAppSettings = false)
        {
            try {
                // This runs before the login check, so the incoming video call notification is
                // cleared whether or not the user is logged in.
                if(resetAppSettings) {
                    _videoCallingService.ClearIncomingVideoCallNotification();
                }

                if(IsUserLoggedIn) {
                    return await PerformLoggedInAppStartupAsync();
                }
                else {
                    // Onboarding is shown until OnboardingComplete is set. After that, a
                    // logged-out start always goes to the login page.
                    if(AppSettings.OnboardingComplete) 
                        MainPage_SetLoginPage();
                    else
                        MainPage_SetOnboarding();

                    return true;
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Chooses the logged-in root page from AccountType: 1 shows the match-account page
        /// unmatched, 2 shows it matched, and any other value runs the user init and then shows
        /// messages or a video call. Subscription info is fetched only when UserData has none
        /// cached; cached info forces AccountType 3 without a network call. The method returns true
        /// even when it signs the user out, because a page has still been chosen. It returns false
        /// only on an exception.
        /// </summary>
        public async Task<bool> PerformLoggedInAppStartupAsync()
        {
            try {
                // Check a few things, user is logged in, but are we still able to connect to our API?
                if(UserData.UserSubscriptionInfo == null) {
                    // Updates the user subscription info
                    bool didGetUserSubInfo = await _userDataManager.GetUserSubscriptionInfo();

                    // The fetch worked but there is no active subscription, so the match status
                    // decides the type. Example: IsAccountMatched true gives 2; false or null
                    // gives 1.
                    if(didGetUserSubInfo && UserData.ActiveSubscription == null) {
                        // Need to check is account matched - do it before setting up the detail page
                        bool didUserMatchCheck = await _userDataManager.UpdateIsAccountMatched();
                        // If the match check itself fails, the user is signed out instead of being
                        // routed on an unknown match state. Passing true makes
                        // ExitApplicationAsync run its sign-out body whatever LoggedIn holds.
                        if(didUserMatchCheck) {
                            if(UserData.IsAccountMatched.HasValue && UserData.IsAccountMatched.Value) {
                                // Account is matched, but no subscription
                                AppSettings.AccountType = 2;
                            }
                            else {
                                // The account match check was done properly and the user has not matched yet
                                AppSettings.AccountType = 1;
                            }
                        }
                        else {
                            // Couldn't check is match, kick user to login
                            await ExitApplicationAsync(true);
                            return true;
                        }
                    }
                    // They have a subscription
                    else if(didGetUserSubInfo && UserData.UserSubscriptionInfo.HasSubscription) {
                        AppSettings.AccountType = 3;
                    }
                    else if(!didGetUserSubInfo) {
                        // A failed subscription fetch also signs the user out and ends startup
                        // with true, since the login page has been queued.
                        await ExitApplicationAsync(true);
                        return true;
                    }
                }
                else if(UserData.UserSubscriptionInfo != null) {
                    // Since grabbing the userSubInfo doesn't give us the defaultSubscriptions for settings, we'll just set it here.
                    if(AppSettings.AccountType != 3)
                        AppSettings.AccountType = 3;
                }

                // AccountType is either the value just written above or whatever AppSettings
                // already held. Example: the fetch succeeds with an active subscription but
                // HasSubscription is false. No branch above writes AccountType in that case, so
                // the stored value decides the page.
                if(AppSettings.AccountType == 1) {
                    MainPage_SetMatchAccountPage(false);
                    return true;
                }
                else if(AppSettings.AccountType == 2) {
                    MainPage_SetMatchAccountPage(true);
                    return true;
                }
                else
                {
                    // The user init runs before the messages-or-call choice, so both pages start
                    // with error reporting, the vault manager and analytics identity already set
                    // up.
                    PerformedLoggedInUserInit();

                    // Check to see if we should go directly into Video Call instead
                    if(_videoCallingService.CheckForIncomingVideoCall()) {
                        // The permission check, the call lookup and the root swap run inside this
                        // main-thread delegate. Its bool result becomes the startup result.
                        return await Device.InvokeOnMainThreadAsync<bool>(async () => {
                            // If permissions are missing or no call instance is returned, the user
                            // sees an alert and lands on the messages page. Startup still ends on
                            // a usable root.
                            bool hasAudioVideoPermissions = await PermissionsManager.HasVideoCallingPermissions(true).ConfigureAwait(false);
                            if(hasAudioVideoPermissions) {
                                var callInstanceManager = await _videoCallingService.GetVideoCallInstanceAsync().ConfigureAwait(false);
                                if(callInstanceManager != null) {
                                    // Open popups are cleared before the root becomes the call
                                    // page, so none remain on top of it.
                                    await PopSubPagesAsync();
                                    return LoggedIn_SetMainPageToVideoCall(callInstanceManager);
                                }
                                else {
                                    await App.AlertAsync(new AlertConfig {
                                        Title = "An error has occurred",
                                        Message = "Could not join video call."
                                    });

                                    return LoggedIn_SetMainPageToMessages();
                                }
                            }
                            else {
                                await App.AlertAsync(new AlertConfig {
                                    Title = "Missing Permissions",
                                    Message = "DraneVel can not start a Video Call without Camera/Audio permissions."
                                });

                                return LoggedIn_SetMainPageToMessages();
                            }
                        }).ConfigureAwait(false);
                    }
                    else {
                        return LoggedIn_SetMainPageToMessages();
                    }
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// New branding uses MessagingHistoryPage; old branding uses MessagesPage with default
        /// params. It returns true once the swap is queued. Errors raised during the queued swap
        /// are reported inside the callback and never reach this return value.
        /// </summary>
        public bool LoggedIn_SetMainPageToMessages()
        {
            try {
                if(AppSettings.UseNewBranding) {
                    SetMainNavigationPage(new MessagingHistoryPage());
                }
                else {
                    MessagesPageParams messagesPageParams = new MessagesPageParams();
                    SetMainNavigationPage(new MessagesPage(messagesPageParams));
                }

                return true;
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Same branding split as the messages page. Both call pages are built around the call
        /// manager that was passed in.
        /// </summary>
        public bool LoggedIn_SetMainPageToVideoCall(VideoCallManager callInstanceManager)
        {
            try {
                if(AppSettings.UseNewBranding) {
                    SetMainNavigationPage(new NewVideoCallPage(callInstanceManager));
                }
                else {
                    SetMainNavigationPage(new VideoCallPage(callInstanceManager));
                }

                return true;
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Replaces the app root with a new MainNavigationPage that wraps the given detail page. A
        /// null argument is passed through as it is. The flag is set at once on the calling thread,
        /// while page creation and assignment are queued with BeginInvokeOnMainThread, so this
        /// returns before the new root exists. Branding is read inside the callback, when the swap
        /// actually runs.
        /// </summary>
        public void SetMainNavigationPage(Page overrideDetailPage = null)
        {
            try {
                HasFlyoutDetailNavigation = true;

                MainThread.BeginInvokeOnMainThread(() => {
                    try {
                        bool useNewNavigation = AppSettings.UseNewBranding;

                        _mainNavigationPage = new MainNavigationPage(overrideDetailPage, useNewNavigation);
                        Application.Current.MainPage = _mainNavigationPage;
                    }
                    catch(Exception ex) {
                        RaygunHelper.SendInBackground(ex);
                    }
                });
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With requiredPreviousPage, the request is dropped when the current detail is exactly a
        /// NavigationPage whose root page is of another type. Example: required type A and a detail
        /// rooted at B means the request is ignored; rooted at A, the detail is replaced. A detail
        /// of any other type, including a NavigationPage subclass because GetType compares exactly,
        /// skips that check and is replaced.
        /// </summary>
        public void LoggedIn_SetDetailPage(Page detailPage, Page requiredPreviousPage = null)
        {
            try {
                if(requiredPreviousPage != null) {
                    if(_mainNavigationPage.Detail.GetType() == typeof(NavigationPage) && ((_mainNavigationPage.Detail as NavigationPage).RootPage).GetType() != requiredPreviousPage.GetType()) {
                        // Ignore this request, required previous page is not currently the detail page
                        return;
                    }

                    if(HasFlyoutDetailNavigation) {
                        _mainNavigationPage.SetDetailPage(detailPage);
                    }
                }
                else {
                    if(HasFlyoutDetailNavigation) {
                        _mainNavigationPage.SetDetailPage(detailPage);
                    }
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Exceptions are reported and swallowed here, so callers such as
        /// NavigationMenu_SetRootPageAsync always go on to their next step.
        /// </summary>
        public async Task LoggedIn_SetDetailPageAsync(Page detailPage)
        {
            try {
                if(HasFlyoutDetailNavigation) {
                    await _mainNavigationPage.SetDetailPage_Async(detailPage);
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The page is built with Activator.CreateInstance, which needs a public parameterless
        /// constructor. A type that is not a Page becomes null through the as-cast, and that null
        /// is passed on. Nothing is created while the flag is false.
        /// </summary>
        public async Task SetDetailPage_Async(Type detailPageType)
        {
            try {
                if(HasFlyoutDetailNavigation) {
                    Page detailPage = Activator.CreateInstance(detailPageType) as Page;
                    await _mainNavigationPage.SetDetailPage_Async(detailPage);
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This method and the next one have no try/catch, so exceptions from the flyout page's
        /// push reach the caller.
        /// </summary>
        public async Task Detail_PushAsync(Page detailPage)
        {
            if(HasFlyoutDetailNavigation) {
                await _mainNavigationPage.Detail_PushAsync(detailPage);
            }
        }

        public async Task DetailPage_PushModalAsync(Page modalPage)
        {
            if(HasFlyoutDetailNavigation) {
                await _mainNavigationPage.Detail_PushModalAsync(modalPage);
            }
        }

        public void NavigateToManageSubscription()
        {
            if(HasFlyoutDetailNavigation) {
                _mainNavigationPage.NavigateToManageSubscription();
            }
        }

        /// <summary>
        /// threadID wins: when it is given, thread is ignored. Otherwise thread is passed along,
        /// even when it is null.
        /// </summary>
        public void Flyout_NavToMessages(int? threadID = null, ALRITRA.Core.Models.Messaging.MessagingThread thread = null)
        {
            if(HasFlyoutDetailNavigation) {
                if(threadID != null) {
                    _mainNavigationPage.Flyout_NavToMessages(threadID, null);
                }
                else {
                    _mainNavigationPage.Flyout_NavToMessages(null, thread);
                }
            }
        }

        public void Flyout_NavToAccountSettings()
        {
            if(HasFlyoutDetailNavigation) {
                _mainNavigationPage.Flyout_NavToAccountSettings();
            }
        }

        public void Flyout_NavToChangePassword()
        {
            if(HasFlyoutDetailNavigation) {
                _mainNavigationPage.Flyout_NavChangePassword();
            }
        }

        /// <summary>
        /// Returns to the startup page with init enabled. The analytics event is chosen from
        /// UseNewBranding as it stands at call time, so the new branding value has to be stored
        /// before this is called.
        /// </summary>
        public void InitBetaToggle()
        {
            try {
                // Return to startup page
                MainPage_SetStartup(false);

                // Send beta toggle analytics event
                if(AppSettings.UseNewBranding) {
                    _eventTrackingService.TrackBetaToggleOn();
                }
                else {
                    _eventTrackingService.TrackBetaToggleOff();
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Finishes a login by forcing AccountType 3 and LoggedIn, running the user init and
        /// showing messages. It returns at once if the flyout page is already root, so calling it
        /// again does not rebuild the page. On an exception LoggedIn is reset to false, so
        /// IsUserLoggedIn does not report a half-entered session.
        /// </summary>
        public void EnterApplication()
        {
            // If this is called while already in, we can see the detail page, we might return from the matching page
            if(HasFlyoutDetailNavigation) {
                return;
            }

            try {
                if(AppSettings.AccountType != 3) {
                    AppSettings.AccountType = 3;
                }

                AppSettings.LoggedIn = true;

                PerformedLoggedInUserInit();

                if(AppSettings.UseNewBranding) {
                    SetMainNavigationPage(new MessagingHistoryPage());
                }
                else {
                    MessagesPageParams messagesPageParams = new MessagesPageParams();
                    SetMainNavigationPage(new MessagesPage(messagesPageParams));
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
                AppSettings.LoggedIn = false;
            }
        }

        /// <summary>
        /// Signs the user out. With skipPushUnregister, push registration is kept and the current
        /// user id is remembered as LastAuthorizedUserID; otherwise that id is cleared. The
        /// sign-out body runs only when skipLoggedInCheck is set or LoggedIn is true; otherwise
        /// only LastAuthorizedUserID changes.
        /// </summary>
        public async Task ExitApplicationAsync(bool skipLoggedInCheck = false, bool skipPushUnregister = false)
        {
            try {
                // Exit the application now
                if(skipPushUnregister) {
                    AppSettings.LastAuthorizedUserID = AppSettings.UserID.ToString();
                }
                else {
                    AppSettings.LastAuthorizedUserID = string.Empty;
                }

                if(skipLoggedInCheck || AppSettings.LoggedIn) {
                    // The refresh token is revoked only when online. A revoke failure is reported
                    // but does not stop the local sign-out.
                    if(App.HasConnectivity()) {
                        try {
                            var tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
                            await tokenApiService.RevokeRefreshTokenAsync();
                        }
                        catch(Exception revokeEx) {
                            RaygunHelper.SendInBackground(revokeEx);
                        }
                    }

                    // Android uses the synchronous clear and iOS awaits the async one, which also
                    // awaits push unregistration. Any other platform clears nothing here but still
                    // goes to the login page.
                    if(Device.RuntimePlatform == Device.Android) {
                        ClearLoggedInUserAppSettings(skipPushUnregister);
                    }
                    else if(Device.RuntimePlatform == Device.iOS) {
                        await ClearLoggedInUserAppSettingsAsync(skipPushUnregister);
                    }

                    // The login root is queued first. The menu service reset and popup removal
                    // follow, so no menu state or popups carry over to the next user.
                    MainPage_SetLoginPage();

                    // Also reset the menu navigation service
                    _menuNavigationService?.Reset();

                    // Remove any popup page still on the stack
                    await PopSubPagesAsync();
                }
            }
            catch(Exception ex) {
                // Any failure here falls back to the synchronous clear with
                // push unregistration, whatever skipPushUnregister was.
                RaygunHelper.SendInBackground(ex);

                // The fallback clear is called without an argument, so it unregisters push even
                // when the caller asked to keep it.
                ClearLoggedInUserAppSettings();
            }
        }

        /// <summary>
        /// Clears user preferences, the LoggedIn flag, the push registration (unless skipped), the
        /// analytics identity, both tokens, cached user and calling data, and the badge, in that
        /// order. If one step throws, the later ones are skipped. The catch then forces only
        /// AuthToken to empty and LoggedIn to false, which is still enough to make IsUserLoggedIn
        /// false.
        /// </summary>
        public void ClearLoggedInUserAppSettings(bool skipPushUnregister = false)
        {
            try {
                AppSettings.ClearUserSpecificPreferences();
                AppSettings.LoggedIn = false;

                if(!skipPushUnregister) {
                    // Unregistering here is fire-and-forget from this method's view; the iOS path
                    // awaits the async version instead.
                    PushNotificationHelper.Unregister();
                }

                Startup.ServiceProvider.GetService<IEventTrackingService>().Unidentify();

                // These tokens are cleared too, in addition to whatever
                // ClearUserSpecificPreferences removes.
                AppSettings.AuthToken = null;
                AppSettings.RefreshToken = null;

                // New Stuff that means we're logged out
                UserData.Clear();
                CallingData.Clear();

                // Ensure we clear the badge count - only way to do this is by "re"-setting it.
                BadgeHelper.SetAppBadgeValue(0);
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);

                // Ensure it's definitely cleared
                AppSettings.AuthToken = string.Empty;
                AppSettings.LoggedIn = false;
            }
        }

        /// <summary>
        /// Same steps as the synchronous clear, except that push unregistration is awaited. It
        /// returns true when every step completes, and false after an exception with the same token
        /// and flag fallback.
        /// </summary>
        public async Task<bool> ClearLoggedInUserAppSettingsAsync(bool skipPushUnregister = false)
        {
            try {
                AppSettings.ClearUserSpecificPreferences();
                AppSettings.LoggedIn = false;

                if(!skipPushUnregister) {
                    await PushNotificationHelper.Unregister_Async();
                }

                Startup.ServiceProvider.GetService<IEventTrackingService>().Unidentify();

                AppSettings.AuthToken = null;
                AppSettings.RefreshToken = null;

                // New Stuff that means we're logged out
                UserData.Clear();
                CallingData.Clear();

                // Ensure we clear the badge count - only way to do this is by "re"-setting it.
                BadgeHelper.SetAppBadgeValue(0);

                return true;
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);

                // Ensure it's definitely cleared
                AppSettings.AuthToken = string.Empty;
                AppSettings.LoggedIn = false;
                return false;
            }
        }

        /// <summary>
        /// Each MainPage_Set method clears the flyout flag synchronously and queues the root swap
        /// on the main thread. Errors inside the callback are only reported. skipInit is passed
        /// straight to StartupPage.
        /// </summary>
        public void MainPage_SetStartup(bool skipInit = false)
        {
            HasFlyoutDetailNavigation = false;

            MainThread.BeginInvokeOnMainThread(() => {
                try {
                    StartupPage startupPage = new StartupPage(skipInit);
                    Application.Current.MainPage = startupPage;
                }
                catch(Exception ex) {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// The login page is wrapped in a NavigationPage by the helper, so the login flow can push
        /// further pages onto it.
        /// </summary>
        public void MainPage_SetLoginPage()
        {
            HasFlyoutDetailNavigation = false;

            MainThread.BeginInvokeOnMainThread(() => {
                try {
                    // Pop up the Login Page
                    NavigationPage loginPage = NavigationPageHelper.Create(new JaltaRix.Rebrand.Login.LoginPage());
                    Application.Current.MainPage = loginPage;
                }
                catch(Exception ex) {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// matched is true when AccountType is 2 and false when it is 1. The other two constructor
        /// arguments are always false here.
        /// </summary>
        public void MainPage_SetMatchAccountPage(bool matched)
        {
            HasFlyoutDetailNavigation = false;

            MainThread.BeginInvokeOnMainThread(() => {
                try {
                    NavigationPage matchAccountPage = NavigationPageHelper.Create(new MatchAccountPage(matched, false, false));
                    Application.Current.MainPage = matchAccountPage;
                }
                catch(Exception ex) {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        public void MainPage_SetOnboarding()
        {
            HasFlyoutDetailNavigation = false;

            MainThread.BeginInvokeOnMainThread(() => {
                try {
                    NavigationPage onboardingPage = NavigationPageHelper.Create(new UserOnboardingPage());
                    Application.Current.MainPage = onboardingPage;
                }
                catch(Exception ex) {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Pushes onto the current root's navigation stack, awaited on the main thread. The roots
        /// set by the MainPage_Set methods are NavigationPages built for this. A failing push is
        /// reported, not rethrown.
        /// </summary>
        public async Task MainPage_PushAsync(Page page)
        {
            await MainThread.InvokeOnMainThreadAsync(async () => {
                try {
                    await Application.Current.MainPage.Navigation.PushAsync(page);
                }
                catch(Exception ex) {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Called from logged-in startup and from EnterApplication. The steps run in order, and an
        /// exception in one skips the rest. On iOS only, VoipRegistered is reset to false.
        /// </summary>
        public void PerformedLoggedInUserInit()
        {
            try {
                // Set the Raygun User
                RaygunHelper.SetRaygunUser(AppSettings.UserID);

                // Inits the Vault Manager - needed for vault attachments and calendar events (if they're shared)
                App.InitVaultManager();

                App.RCLogin();

                // Specifically compare to iOS because it was causing the call accept flow to set VoIP to false (the cancellation of the login's pushToken refresh)
                if(Device.RuntimePlatform == Device.iOS) {
                    AppSettings.VoipRegistered = false;
                }

                // Identify the current user
                Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The resume work is handed to the background task service, and only while the flyout page
        /// is root and the user is logged in.
        /// </summary>
        public void TriggerOnResume()
        {
            try {
                if(HasFlyoutDetailNavigation && IsUserLoggedIn) {
                    _backgroundTaskService.Run(async () => {
                        await _mainNavigationPage.OnResume_Async();
                    });
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Makes Messaging the current feature, clears popups, sets MessagingHistoryPage as the
        /// detail, then opens ChatPage as a sub-page popup on top of it. threadID wins when given;
        /// otherwise the id and subject come from thread. isFromNewMessageToast becomes
        /// ThreadIsNew. Nothing happens while the flag is false.
        /// </summary>
        public async Task NavigateToChatPageAsync(int? threadID = null, ALRITRA.Core.Models.Messaging.MessagingThread thread = null, bool isFromNewMessageToast = false)
        {
            if(HasFlyoutDetailNavigation) {
                _menuNavigationService.SetCurrentFeature(Rebrand.Enums.NavigationMenuFeatureEnum.Messaging);

                // Pop subPages first
                await PopSubPagesAsync();

                // Then navigate
                var messagingHistoryPage = new MessagingHistoryPage();

                if(threadID != null) {
                    var pageParams = new ChatPageParams {
                        ThreadID = threadID.Value,
                        ThreadIsNew = isFromNewMessageToast
                    };

                    await LoggedIn_SetDetailPageAsync(messagingHistoryPage);

                    await NavigationHelper.PushPopupAsync(new ChatPage(pageParams), skipIfAlreadyViewingPage: false, isSubPage: true);
                }
                else {
                    var pageParams = new ChatPageParams {
                        ThreadID = thread.ThreadID,
                        ThreadSubject = thread.Subject,
                        ThreadIsNew = isFromNewMessageToast
                    };

                    await LoggedIn_SetDetailPageAsync(messagingHistoryPage);

                    await NavigationHelper.PushPopupAsync(new ChatPage(pageParams), skipIfAlreadyViewingPage: false, isSubPage: true);
                }
            }
        }

        /// <summary>
        /// Toggles the navigation menu popup. If the menu is the top popup it is removed; if it is
        /// buried, every popup above it is removed and the menu stays; if it is absent, a new one
        /// is pushed. With several menus, the loop keeps the last match. Example: stack [A, Menu,
        /// B, C] gives menuIndex 1, not on top, so indexes 3 and 2 are removed, leaving [A, Menu].
        /// </summary>
        public async Task PushMenuSubPage_Async()
        {
            try {
                var hasExistingNavMenu = false;
                var isTopPage = false;
                int? menuIndex = null;

                var popupStack = PopupNavigation.Instance.PopupStack;
                if(popupStack.Count > 0) {
                    foreach(var popup in popupStack) {
                        if(popup.GetType() == typeof(NavigationMenuPage)) {
                            hasExistingNavMenu = true;
                            menuIndex = popupStack.IndexOf(popup);
                            isTopPage = menuIndex == popupStack.Count - 1;
                        }
                    }
                }

                if(hasExistingNavMenu && menuIndex != null) {
                    if(isTopPage) {
                        var existingPage = popupStack[menuIndex.Value];
                        await PopupNavigation.Instance?.RemovePageAsync(existingPage);
                    }
                    else {
                        // Removal goes from the top down, so each removal leaves the lower indexes
                        // still waiting to be removed where they were.
                        for(int pageIndex = popupStack.Count - 1; pageIndex > menuIndex.Value; pageIndex--) {
                            await PopupNavigation.Instance.RemovePageAsync(popupStack[pageIndex]);
                        }
                    }
                }
                else {
                    await PushSubPageAsync(new NavigationMenuPage());
                }
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The count check avoids calling PopAllAsync when the stack is empty. The true argument
        /// animates the pops.
        /// </summary>
        public async Task PopSubPagesAsync()
        {
            if(PopupNavigation.Instance.PopupStack.Count > 0) {
                await PopupNavigation.Instance.PopAllAsync(true);
            }
        }

        /// <summary>
        /// Used to push a fresh NavigationMenuPage when none is on the popup stack.
        /// </summary>
        public async Task PushSubPageAsync(Rebrand.Xaml.Controls.BaseSubPage subPage)
        {
            await NavigationHelper.PushPopupAsync(subPage, false, true, true);
        }

        public void SetCurrentFeature(Rebrand.Enums.NavigationMenuFeatureEnum feature)
        {
            _menuNavigationService.SetCurrentFeature(feature);
        }

        /// <summary>
        /// Picking the current feature again only clears popups and returns, unless forceRefresh
        /// asks for the rest to run. Example: current Calendar, choose Calendar, and only the
        /// popups are cleared. Otherwise each page feature sets a new root (detail swap, then popup
        /// clear) and sends a navigation event. Enum values without a case only get recorded as the
        /// current feature.
        /// </summary>
        public async Task NavigationMenu_NavigateToFeatureAsync(Rebrand.Enums.NavigationMenuFeatureEnum feature, bool forceRefresh = false)
        {

            if(_menuNavigationService.CurrentFeature == feature) {
                // Navigating to the same page, just pop the sub page and be done with it
                await PopSubPagesAsync();
                if(!forceRefresh) {
                    return;
                }
            }

            // The feature is recorded before the switch, so SignOut and ContactUs also become
            // current even though they keep the existing root page.
            _menuNavigationService.SetCurrentFeature(feature);

            switch(feature) {
                case Rebrand.Enums.NavigationMenuFeatureEnum.Messaging:
                    await NavigationMenu_SetRootPageAsync(new MessagingHistoryPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Messaging);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Calling:
                    await NavigationMenu_SetRootPageAsync(new CallingHistoryPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Calling);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Calendar:
                    await NavigationMenu_SetRootPageAsync(new CalendarNavigationPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Calendar);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Payments:
                    await NavigationMenu_SetRootPageAsync(new VerificationStatusPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Payments);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Attachments:
                    await NavigationMenu_SetRootPageAsync(new AttachmentLibraryPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.AttachmentsLibrary);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.InfoLibrary:
                    await NavigationMenu_SetRootPageAsync(new InfoLibraryPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Infolibrary);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Records:
                    await NavigationMenu_SetRootPageAsync(new JaltaRix.Rebrand.Pages.Records.RecordsPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Records);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Journal:
                    await NavigationMenu_SetRootPageAsync(new JaltaRix.Rebrand.Pages.Journal.JournalPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Journal);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Vault:
                    await NavigationMenu_SetRootPageAsync(new VaultPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Vault);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.Settings:
                    await NavigationMenu_SetRootPageAsync(new AccountSettingsPage());
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Settings);
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.NavigationMenu:
                    await PushMenuSubPage_Async();
                    _eventTrackingService.TrackAppNavigation(ALRITRA.Core.Models.EventTracking.AppAction.AppActionEventFeatures.Menu);
                    break;
                // This does not sign out directly: it shows the confirmation sheet, whose Sign Out
                // action calls ExitApplicationAsync with skipLoggedInCheck set.
                case Rebrand.Enums.NavigationMenuFeatureEnum.SignOut:
                    ShowSignOutConfirmation();
                    break;
                case Rebrand.Enums.NavigationMenuFeatureEnum.ContactUs:
                    await NavigateToContactUsPageAsync();
                    break;
            }
        }

        /// <summary>
        /// Contact Us opens as a sub-page popup over the current detail and leaves the detail in
        /// place. Nothing happens while the flag is false.
        /// </summary>
        public async Task NavigateToContactUsPageAsync()
        {
            if(HasFlyoutDetailNavigation) {
                _menuNavigationService.SetCurrentFeature(Rebrand.Enums.NavigationMenuFeatureEnum.ContactUs);
                await NavigationHelper.PushPopupAsync(new ContactUsPage(), skipIfAlreadyViewingPage: false, isSubPage: true);
            }
        }

        public Rebrand.Enums.NavigationMenuFeatureEnum NavigationMenu_GetCurrentFeature()
        {
            return _menuNavigationService.CurrentFeature;
        }

        /// <summary>
        /// PreviousFeature is kept by the menu navigation service; this method only reads it.
        /// </summary>
        public Rebrand.Enums.NavigationMenuFeatureEnum NavigationMenu_GetPreviousFeature()
        {
            return _menuNavigationService.PreviousFeature;
        }

        /// <summary>
        /// The detail is swapped before popups are cleared, so the new root is already in place
        /// when the overlays close.
        /// </summary>
        public async Task NavigationMenu_SetRootPageAsync(Page rootPage)
        {
            await LoggedIn_SetDetailPageAsync(rootPage);
            await PopSubPagesAsync();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Cancel has no action. The destructive Sign Out action runs ExitApplicationAsync, which
        /// handles its own exceptions. This method returns as soon as the sheet is shown, not when
        /// the user makes a choice.
        /// </summary>
        private void ShowSignOutConfirmation()
        {
            try {
                var signOutConfirmConfig = new ActionSheetConfig()
                    .SetTitle("Are you sure you want to sign out?")
                    .SetCancel("Cancel", null, null)
                    .SetDestructive("Sign Out", async () => {
                        await ExitApplicationAsync(true);
                    }, null);

                UserDialogs.Instance.ActionSheet(signOutConfirmConfig);
            }
            catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
