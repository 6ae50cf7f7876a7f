/*
 * Declares app-level navigation over Xamarin.Forms pages. It covers startup, and replacing the
 * main page with the startup, login or onboarding page. It also covers setting and pushing
 * logged-in detail pages and modals, flyout shortcuts to messages and account screens, and
 * recording the current and previous menu feature. Entering and exiting the app, resume handling
 * and clearing logged-in user settings are included too. Several operations come in both a void
 * form and an awaitable Task form, such as LoggedIn_SetDetailPage and
 * ClearLoggedInUserAppSettings.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Enums;
using JaltaRix.XamarinCore.Interfaces;
using ALRITRA.Core.Models.Messaging;
using Xamarin.Forms;

namespace JaltaRix.Services.Interfaces
{
    public interface IMainNavigationService
    {
        bool IsUserLoggedIn { get; }

        bool HasFlyoutDetailNavigation { get; set; }

        Task<bool> OnAppStartup(bool resetAppSettings = false);
        void SetMainNavigationPage(Page overrideDetailPage);

        Task MainPage_PushAsync(Page page);

        #region Set Main Page
        void MainPage_SetStartup(bool skipInit = false);

        void MainPage_SetLoginPage();

        void MainPage_SetOnboarding();
        #endregion Set Main Page

        #region LoggedIn User
        void LoggedIn_SetDetailPage(Page detailPage, Page requiredPreviousPage = null);
        Task LoggedIn_SetDetailPageAsync(Page detailPage);
        #endregion LoggedIn User

        Task SetDetailPage_Async(Type detailPageType);

        #region FlyoutDetail
        Task Detail_PushAsync(Page detailPage);

        Task DetailPage_PushModalAsync(Page modalPage);


        void NavigateToManageSubscription();
        #endregion FlyoutDetail

        #region Static Navigation


        void PerformedLoggedInUserInit();

        void EnterApplication();

        /// <summary>
        /// Both flags default to false; set them to skip the logged-in check or to mark an exit
        /// caused by auth expiration.
        /// </summary>
        Task ExitApplicationAsync(bool skipLoggedInCheck = false, bool fromAuthExpiration = false);

        void TriggerOnResume();

        /// <summary>
        /// Takes a thread ID or a thread object, both optional; NavigateToChatPageAsync takes the
        /// same pair plus a new-message toast flag.
        /// </summary>
        void Flyout_NavToMessages(int? threadID = null, MessagingThread thread = null);

        void Flyout_NavToAccountSettings();

        void Flyout_NavToChangePassword();

        Task NavigateToChatPageAsync(int? threadID = null, MessagingThread thread = null, bool isFromNewMessageToast = false);

        Task PopSubPagesAsync();

        #region NavigationMenu
        void SetCurrentFeature(NavigationMenuFeatureEnum feature);

        Task NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum feature, bool forceRefresh = false);

        NavigationMenuFeatureEnum NavigationMenu_GetCurrentFeature();

        NavigationMenuFeatureEnum NavigationMenu_GetPreviousFeature();

        Task NavigationMenu_SetRootPageAsync(Page rootPage);

        void InitBetaToggle();
        void ClearLoggedInUserAppSettings(bool skipPushUnregister = false);
        Task<bool> ClearLoggedInUserAppSettingsAsync(bool skipPushUnregister = false);
        #endregion NavigationMenu

        #endregion Static Navigation
    }
}
