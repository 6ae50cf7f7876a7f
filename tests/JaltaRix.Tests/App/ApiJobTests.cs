using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Login.Results;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Services.Api;
using PhoneHost;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.App
{
    /// <summary>The app's API layer against the backend stand-in (stubs/ApiServer), through the services Startup builds.
    /// In the "Settings" collection, as it shares the stored settings with StartupTests.</summary>
    [Collection("Settings")]
    public class ApiJobTests : IClassFixture<Backend>
    {
        public ApiJobTests(Backend backend)
        {
            Preferences.Clear(null);
            Preferences.Set(PreferenceKeys.ApiBaseUrl, backend.Url);
            // As the phone head starts the app (MainActivity.OnCreate): settings, its crash reporter and connectivity, App.
            Startup.Init();
            DependencyService.Register<IConnectivity, PhoneConnectivity>();
            DependencyService.Register<IRaygunService, PhoneCrashReports>();
            Startup.ServiceProvider.GetService<JaltaRix.App>();
        }

        /// <summary>The login steps DoInitialLoginFlowAsync takes up to the account type (the rest is navigation).</summary>
        private static async Task<LoginManager> LogIn(string password)
        {
            var login = Startup.ServiceProvider.GetService<LoginManager>();
            Assert.True(await login.CreateAndValidateLoginRequestAsync("alex.parent@example.test", password));
            await login.CreateLoginAttemptAsync();
            Assert.True(login.HandleLoginResponse(await login.PerformLoginAttemptAsync()));
            Assert.True(await login.DetermineLoginAccountType());
            return login;
        }

        [Fact]
        public async Task LogIn_StoresTheAuthToken_AndAWrongPasswordGivesInvalidCredential()
        {
            var login = await LogIn("Alex-Pass-2026");
            Assert.NotEqual(LoginResultAccountType.Invalid, login.CurrentLoginAttempt.LoginAccountType);
            Assert.Equal(login.CurrentLoginAttempt.LoginResult.AuthTokenMobile.AuthToken, AppSettings.AuthToken);

            login = await LogIn("wrong-password");
            Assert.Equal(LoginResultError.InvalidCredential, login.CurrentLoginAttempt.LoginResultError);
            Assert.Equal(LoginResultAccountType.Invalid, login.CurrentLoginAttempt.LoginAccountType);
        }
    }
}
