/*
 * Handles app startup and routing for the App class: a loading page is shown first, and whenever
 * an access token exists on start or resume, the user's account status is fetched and MainPage is
 * replaced by the screen that status calls for. GetAccountStatus shows the main menu at once, sets
 * up the push component, then tests status fields in a fixed order and stops at the first one that
 * needs another screen. Failures are split into network, authentication and other errors; each
 * refreshes modules through ModuleCoordinator and logs an analytics event.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using NorteRen;
using NorteRen.Models;
using NorteRen.Services;
using Rg.Plugins.Popup.Services;
using JaltaRix.Pages;
using JaltaRix.Pages.Subscription;
using JaltaRix.Rebrand.Xaml.Converters;
using JaltaRix.Rebrand.Xaml.Theme;

namespace JaltaRix
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // LoadingPage stays until OnStart, OnResume or AfterLogin routes elsewhere.
            MainPage = new LoadingPage();
        }

        [Obsolete("Switch to net core based Configuration Lib")]
        public static IConfiguration Config { get; } = DependencyService.Get<IConfiguration>();

        public new static App Current => (App)Application.Current;

        public static void SwitchStep2Mode(bool enabled)
        {
            // Stores the flag as the string "True" or "False", then opens AddCoparentPage whatever
            // the value.
            DependencyService.Get<IDB>().JsonUserSetValue("step2mode", enabled ? "True" : "False");

            Application.Current.MainPage = new NavigationPage(new AddCoparentPage());
        }

        public void RequireLogin()
        {
            MainPage = new NavigationPage(new TokenLoginPage());
        }

        /// <summary>
        /// When MainPage is null this returns a completed task and does no routing.
        /// </summary>
        public Task AfterLogin() =>
            MainPage == null 
                ? Task.CompletedTask 
                : GetAccountStatus();

        protected override void OnStart ()
        {
            // The task is not awaited, so startup goes on while status loads; GetAccountStatus
            // catches errors raised inside its try block.
            if (TPApi.AccessToken != null)
                GetAccountStatus();
        }

        protected override void OnSleep ()
        {
        }

        protected override void OnResume ()
        {
            if (TPApi.AccessToken != null)
                GetAccountStatus();
        }

        private void Exponea()
        {
            NorteRen.Exponea exp = NorteRen.Exponea.ComponentForUnmanagedPushNotifications();
            // Token, authorization and base URL come from the "Exponea:" config keys and must be
            // set before Start.
            exp.Configure(new ExponeaConfiguration
            {
                ProjectToken = App.Config["Exponea:Token"],
                AuthorizationToken = App.Config["Exponea:Auth"],
                BaseURL = App.Config["Exponea:Url"]
            });

            exp.Start();
        }

        public async Task RefreshMedicalNav()
        {
            // Acts only when a cached status exists, its last-reply data is still null, and the
            // coordinator returns LastReplyModuleData.
            if (TP.Client.Cache.Get<UserStatus>("userstatus") is UserStatus userStatus
                && userStatus.LastReplyModuleData == null
                && (await DependencyService.Get<ModuleCoordinator>().OnDataRequested(ModuleCategory.LastReply)) is LastReplyModuleData moduleData)
            {
                (Current.MainPage as NavigationPage)?.RemoveAsChildFromImmediateAncestor();
                TransitionTo(new OurFamily1stPage(moduleData.Data));
            }
        }

        private async Task GetAccountStatus()
        {
            // The main menu shows before the status arrives; later branches replace it, and it
            // stays if every check passes.
            TransitionTo(new MainMenuPage());

            try
            {
                Exponea();

                UserStatus accountStatus = (await TPApi.GetUserStatus()).Content;

                // A null status body sends the user to profile creation.
                if (accountStatus == null)
                {
                    MainPage = new NavigationPage(new CreateProfilePage(true));
                    return;
                }

                if (accountStatus.Step2Mode)
                {
                    App.Current.MainPage = new NavigationPage(new AddCoparentPage());
                    return;
                }

                // Waits at most 5 seconds for Intercom registration, if any, then carries on after
                // a timeout.
                App.IntercomRegisterTask?.Wait(TimeSpan.FromSeconds(5));

                DependencyService.Get<ModuleCoordinator>()
                    .RelayUserStatus(accountStatus);

                DependencyService.Get<APIErrorHandling>().HandleUserStatus(accountStatus);
                ServerError.UpdatePhoneNumberStatus(false);

                ApplicationTheme.SetCurrentTheme(TPBrand.DraneVel);

                // An expired password ends routing here, leaving the main menu as MainPage.
                bool mustChangePassword = await this.CheckUserPasswordExpired();
                MustChangePassword = mustChangePassword;
                if (mustChangePassword)
                    return;

                // A missing co-parent is checked before the child count, so a user lacking both
                // sees AddCoparentPage.
                if (accountStatus.CoParentRelation == null || accountStatus.CoParent == null)
                {
                    MainPage = new NavigationPage(new AddCoparentPage());
                    return;
                }

                if (accountStatus.NumChildren == 0)
                {
                    MainPage = new NavigationPage(new AddChildPage());
                    return;
                }

                await TPApi.PostLoginActionsAsync();
            }
            catch (Exception e) when (TPApi.IsNetworkError(e))
            {
                // Exception filters run in order, so network errors are handled here before the
                // authentication filter is tested.
                await DependencyService.Get<ModuleCoordinator>().ConnectErrorUpdateModules();
                DependencyService.Get<IAnalyticsManager>()?.TrackEvent("AccessTokenRefresh", "NetworkError", e.InnerException?.GetType().ToString());
            }
            catch (Exception e) when (e is AuthenticationException authEx)
            {
                await DependencyService.Get<ModuleCoordinator>().ConnectErrorUpdateModules();

                // Only a missing or invalid token forces a new login; other authentication
                // failures are just logged and the current page stays.
                if (authEx.Type == AuthenticationException.AuthenticationFailure.NoToken
                    || authEx.Type == AuthenticationException.AuthenticationFailure.InvalidToken)
                {
                    DependencyService.Get<IAnalyticsManager>()?.TrackEvent("AccessTokenRefresh", "RequireLogin", authEx.Message);
                    RequireLogin();
                }
                else 
                {
                    DependencyService.Get<IAnalyticsManager>()?.TrackEvent("AccessTokenRefresh", "UserGeneratedAuthError", authEx.Message);
                }
            }
            catch (Exception e)
            {
                // Any other error leaves the main menu shown before the failure.
                await DependencyService.Get<ModuleCoordinator>().ConnectErrorUpdateModules();
                DependencyService.Get<IAnalyticsManager>()?.TrackEvent("AccessTokenRefresh", "UnknownError", e.Message);
            }
        }
    }
}
