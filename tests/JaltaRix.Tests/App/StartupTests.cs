using Xunit;

namespace JaltaRix.Tests.App
{
    /// <summary>The app's start as a user meets it on the phone host: MainNavigationService.OnAppStartup's onboarding
    /// branch, and the login page's answers to an empty email and a wrong password.</summary>
    [Collection("Settings")]
    public class StartupTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public StartupTests(Backend backend) => _backend = backend;

        [Fact]
        public void FreshInstall_StartsAtOnboarding()
        {
            Assert.StartsWith("== UserOnboardingPage", Session.Start(_backend.Url, onboarded: false));
        }

        [Fact]
        public void LoginPage_MarksAnEmptyEmail_AndAWrongPasswordGetsTheAppsAlert()
        {
            Assert.DoesNotContain("Please enter a valid email address.", Session.Start(_backend.Url));
            Assert.Contains("label \"Please enter a valid email address.\"", Session.Type("label \"Email\"", ""));

            var answer = Session.LogIn("alex.parent@example.test", "Wrong-Pass-2026");
            Assert.Contains("[alert] Incorrect email or password: Please try again", answer);
            Session.Do("answer 1");
        }
    }
}
