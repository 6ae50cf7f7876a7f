using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using JaltaRix.Data;
using PhoneHost;
using Xamarin.Essentials;
using Xunit;

namespace JaltaRix.Tests.App
{
    /// <summary>The tests that share the phone's settings and Forms' statics run one after another, on one phone.</summary>
    [CollectionDefinition("Settings")]
    public class SettingsCollection : ICollectionFixture<PhoneDevice>
    {
    }

    /// <summary>The phone, once per test process: Forms' platform, the screen and its main thread (stubs/PhoneHost).</summary>
    public class PhoneDevice
    {
        public PhoneDevice()
        {
            Environment.SetEnvironmentVariable(DeviceHost.DataFolderVariable,
                Directory.CreateTempSubdirectory("jaltarix-phone-").FullName);
            Phone.InitForms();
            Screen.Init();
            new Thread(UiThread.Run) { IsBackground = true }.Start();
        }
    }

    /// <summary>The backend stand-in (stubs/ApiServer as built) as a child process on a free port, with the routes
    /// only tests may call (a subscription, minutes, the SMS/e-mail outbox).</summary>
    public class Backend : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly Process _process;

        public Backend()
        {
            // tests/JaltaRix.Tests/bin/<Configuration>/net10.0/ -> stubs/ApiServer/bin/<Configuration>/net10.0/ApiServer.dll
            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var configuration = output.Parent.Name;
            var root = output.Parent.Parent.Parent.Parent.Parent.FullName;
            var dll = Path.Combine(root, "stubs", "ApiServer", "bin", configuration, "net10.0", "ApiServer.dll");
            var start = new ProcessStartInfo("dotnet") { ArgumentList = { dll, "0" }, RedirectStandardOutput = true };
            start.Environment["JALTARIX_TESTS_API_ROUTES"] = "1";
            _process = Process.Start(start);
            var first = _process.StandardOutput.ReadLine() ?? "";
            Url = first.Substring(first.IndexOf("http://", StringComparison.Ordinal)).TrimEnd('/');
            _process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        }

        public string Url { get; }

        /// <summary>POSTs to one of the test-only routes, e.g. "/_test/subscription?userName=alex.parent&amp;tier=2".</summary>
        public void Post(string pathAndQuery) =>
            Http.PostAsync(Url + pathAndQuery, null).GetAwaiter().GetResult().EnsureSuccessStatusCode();

        /// <summary>GETs a test-only route as text, e.g. "/_test/outbox".</summary>
        public string Get(string pathAndQuery) => Http.GetStringAsync(Url + pathAndQuery).GetAwaiter().GetResult();

        public void Dispose()
        {
            _process.Kill(true);
            _process.WaitForExit();
            _process.Dispose();
        }
    }

    /// <summary>The app as a user meets it on the phone host: a fresh install started as MainActivity starts it
    /// (PhoneHost's Program.Start), then the host's typed commands, each giving what the phone shows next.</summary>
    public static class Session
    {
        /// <summary>A fresh install (no settings) pointed at apiUrl, started; gives the first screen.</summary>
        public static string Start(string apiUrl, bool onboarded = true)
        {
            Preferences.Clear(null);
            SecureStorage.RemoveAll();
            Preferences.Set(PreferenceKeys.ApiBaseUrl, apiUrl);
            if (onboarded) AppSettings.OnboardingComplete = true;
            UiThread.Invoke(async () =>
            {
                // A new process: no popups or dialogs left from the app run before, and no upload manager.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false);
                Screen.CloseDialogs();
                JaltaRix.App.VaultUploadManager = null;
                Xamarin.Forms.Application.Current = null;
                Program.Start();
            });
            User.Settle(20);
            return Do("show");
        }

        /// <summary>One typed command (tap N, type N text, enter N, back, answer N [text], wait [s], show).</summary>
        public static string Do(string command) => User.Do(command);

        /// <summary>The number of the first element on the screen whose line holds text (0: none).</summary>
        public static int Find(string screen, string text)
        {
            var line = screen.Split('\n').FirstOrDefault(l => l.StartsWith("[") && char.IsDigit(l[1]) && l.Contains(text));
            return line == null ? 0 : int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>Taps the first element of the screen shown whose line holds text.</summary>
        public static string Tap(string text)
        {
            var screen = Do("show");
            var n = Find(screen, text);
            Assert.True(n > 0, "nothing on the screen holds \"" + text + "\":\n" + screen);
            return Do("tap " + n);
        }

        /// <summary>Taps the nth (from 0) element of the screen shown whose line holds text.</summary>
        public static void TapNth(string text, int nth)
        {
            var line = Do("show").Split('\n').Where(l => l.StartsWith("[") && l.Contains(text)).ElementAt(nth);
            Do("tap " + line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>Opens the nth picker whose line holds picker and chooses value; gives the screen.</summary>
        public static string Pick(string picker, int nth, string value)
        {
            TapNth(picker, nth);
            return Do("pick " + value);
        }

        /// <summary>Writes a small file of that name to the temp folder; the phone's next file pick takes it.</summary>
        public static void SetNextPickedFile(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, "test file");
            DeviceHost.NextPickedFile = path;
        }

        /// <summary>Types into the entry that follows the label holding label.</summary>
        public static string Type(string label, string text)
        {
            var screen = Do("show");
            var n = Find(screen, label);
            Assert.True(n > 0, "no label \"" + label + "\" on the screen:\n" + screen);
            return Do("type " + (n + 1) + " " + text);
        }

        /// <summary>Alex, given a subscription by the test-only route, signs in on a fresh install; gives the screen.</summary>
        public static string SignInSubscribed(Backend backend)
        {
            backend.Post("/_test/subscription?userName=alex.parent&tier=2");
            Start(backend.Url);
            return LogIn("alex.parent@example.test", "Alex-Pass-2026");
        }

        /// <summary>Signs in from the login page as a user does: e-mail, password, "Sign in".</summary>
        public static string LogIn(string email, string password)
        {
            Type("label \"Email\"", email);
            Type("label \"Password\"", password);
            return Tap("button \"Sign in\"");
        }
    }
}
