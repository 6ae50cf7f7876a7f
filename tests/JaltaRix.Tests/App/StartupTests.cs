using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Exponea;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Pages.Navigation;
using JaltaRix.Services.Interfaces;
using JaltaRix.XamarinCore.Interfaces;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using PhoneHost;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.App
{
    /// <summary>The app's start as PhoneHost (MainActivity) joins it: StartupPage decides onboarding or login.
    /// Shares the settings with the other tests of the "Settings" collection, so it runs apart from them.</summary>
    [Collection("Settings")]
    public class StartupTests
    {
        /// <summary>A fresh install pointed at an unused port here; then Program's Start on the main thread.</summary>
        private static Type Start(bool onboarded)
        {
            Preferences.Clear(null);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Preferences.Set(PreferenceKeys.ApiBaseUrl, "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            if (onboarded) AppSettings.OnboardingComplete = true;

            Type first = null;
            OnMain(() =>
            {
                Startup.Init();
                DependencyService.Register<IConnectivity, PhoneConnectivity>();
                DependencyService.Register<IRaygunService, PhoneCrashReports>();
                DependencyService.Register<INativeVideoCallManager, PhoneVideoCalls>();
                DependencyService.Register<IAdjustService, PhoneAdjust>();
                DependencyService.Register<IPushNotificationService, PhonePush>();
                DependencyService.Register<IRevenueCatService, PhoneStore>();
                DependencyService.Register<IClearNotificationService, PhoneNotifications>();
                DependencyService.Register<IDeviceSettingsService, PhoneSettings>();
                DependencyService.Register<INorteRen, NorteRen>();
                Startup.ServiceProvider.GetService<IEventTrackingService>().Init();

                var app = Startup.ServiceProvider.GetService<JaltaRix.App>();
                Xamarin.Forms.Application.Current = app;
                first = app.MainPage?.GetType();
                app.SendStart();
            });
            return first;
        }

        private static void OnMain(Action action) => UiThread.Invoke(() => { action(); return Task.CompletedTask; });

        /// <summary>Lets the main thread run its queue until it has been idle a while, then gives the page shown.</summary>
        private static Page Shown()
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < end && !(UiThread.IsIdle && DateTime.UtcNow.Ticks - UiThread.LastWork > TimeSpan.TicksPerMillisecond * 500))
                Thread.Sleep(50);
            Page page = null;
            OnMain(() => page = (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage);
            return page;
        }

        private static string Show()
        {
            string text = null;
            OnMain(() => text = Screen.Show());
            return text;
        }

        [Fact]
        public void FreshInstall_StartupPageLeadsToOnboarding()
        {
            Assert.Equal(typeof(StartupPage), Start(onboarded: false));

            Assert.IsType<UserOnboardingPage>(Shown());
            Assert.StartsWith("== UserOnboardingPage", Show());
        }

        [Fact]
        public void Onboarded_LoginShows_AndLeavingEmailEmptyShowsItsValidationMessage()
        {
            Start(onboarded: true);

            var page = Assert.IsType<JaltaRix.Rebrand.Login.LoginPage>(Shown());
            var lines = Show().Split('\n').Select(l => l.TrimEnd()).ToList();
            Assert.Contains(lines, l => l.EndsWith("button \"Sign in\" (disabled)"));
            Assert.DoesNotContain(lines, l => l.Contains("Please enter a valid email address."));

            // The user taps into the email entry (the line after its title) and leaves it empty.
            var email = lines.FindIndex(l => l.EndsWith("label \"Email\"")) + 1;
            string answer = null;
            OnMain(() => answer = Screen.Command("type", email.ToString()));
            Assert.Null(answer);

            Assert.Contains("label \"Please enter a valid email address.\"", Show());
            Assert.True(page.FindByName<Label>("EmailErrorLabel").IsVisible);
        }
    }
}
