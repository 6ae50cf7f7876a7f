// Stands in for the phone: what Xamarin.Forms.Android's Forms.Init sets up on a device (Device.PlatformServices
// reporting Android, the main (UI) thread with its message queue and SynchronizationContext, timers, the animation
// ticker, named font sizes, the system styles, the screen's size), since no phone or Android platform runs here.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>The phone's main thread: one thread that runs the queued work in order, as Android's main looper.</summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static Thread _thread;
        private static int _running;

        /// <summary>When the main thread last finished a piece of work (UTC ticks).</summary>
        public static long LastWork { get; private set; } = DateTime.UtcNow.Ticks;

        public static bool IsIdle => Queue.Count == 0 && Volatile.Read(ref _running) == 0;

        public static bool IsCurrent => Thread.CurrentThread == _thread;

        public static void Post(Action action) => Queue.Add(action);

        /// <summary>Runs func on the main thread and waits for it (and the task it returns).</summary>
        public static void Invoke(Func<Task> func)
        {
            var done = new TaskCompletionSource<bool>();
            Post(async () =>
            {
                try { await func(); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
            });
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Makes the calling thread the main thread and runs its queue until Stop.</summary>
        public static void Run()
        {
            _thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var action in Queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _running, 1);
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("[unhandled exception on the main thread; a phone would close the app] " + ex);
                }
                finally
                {
                    try { Screen.Refresh(); }
                    catch (Exception ex) { Console.Error.WriteLine("[unhandled exception on the main thread] " + ex); }
                    LastWork = DateTime.UtcNow.Ticks;
                    Interlocked.Exchange(ref _running, 0);
                }
            }
        }

        public static void Stop() => Queue.CompleteAdding();

        private class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent) d(state);
                else Invoke(() => { d(state); return Task.CompletedTask; });
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>Device.PlatformServices as Xamarin.Forms.Android sets them.</summary>
    public class PhonePlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();

        public bool IsInvokeRequired => !UiThread.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Hex(SHA1.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        /// <summary>Android's sizes in sp (Forms' AndroidPlatformServices).</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return targetElementType == typeof(Button) ? 14 : 16;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>The phone opens a link in its browser; here the host shows it.</summary>
        public void OpenUriAction(Uri uri) => Out.Line("[phone] open " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => UiThread.Post(() =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Out.Line("[phone] the app quit");
            UiThread.Stop();
        }

        /// <summary>No views are drawn here: a view asks for the size its text would take in 14sp letters.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? string.Empty;
            return new SizeRequest(new Size(Math.Min(Math.Max(text.Length * 8, 40), widthConstraint), 40));
        }

        private static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();
    }

    /// <summary>The animation ticker: about 60 frames a second on the main thread while animations run.</summary>
    internal class PhoneTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => UiThread.Post(() => SendSignals(-1)), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The app's private storage (Forms' image cache), a folder beside the app's settings.</summary>
    internal class AppStorage : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "phonehost-storage");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>The system styles (Device.Styles) Android's resources provider gives.</summary>
    public class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            void Add(string key, double size) => resources[key] = new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } }
            };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return resources;
        }
    }

    /// <summary>A phone screen of 1080 x 2340 pixels at 2.75 pixels a point, held upright.</summary>
    internal class PhoneScreen : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / 2.75, 2340 / 2.75);

        public override double ScalingFactor => 2.75;
    }

    public static class Phone
    {
        /// <summary>What Forms.Init(activity, bundle) does on Android, as far as the shared code sees it.</summary>
        public static void InitForms()
        {
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneScreen { CurrentOrientation = DeviceOrientation.Portrait };
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
        }
    }

    /// <summary>The user: typed commands from stdin, each run on the main thread, then the screen shown once the app
    /// has settled (its main thread idle and no loading indicator, or 20 seconds).</summary>
    public static class User
    {
        private const string Help = "commands: show | tap N | type N <text> | enter N | pick [N] <item|date|time> | menu | back | answer N [text] | wait [seconds] | quit";

        /// <summary>Runs start on the main thread (as the activity's OnCreate/OnStart), then the typed commands
        /// on a second thread, until quit or the end of the input.</summary>
        public static void Run(Action start)
        {
            UiThread.Post(start);
            var reader = new Thread(() =>
            {
                Settle(20);
                Print(Screen.Show);
                Out.Line(Help);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    if (Console.IsInputRedirected) Out.Line("> " + line);
                    if (line == "quit" || line == "exit") break;
                    Out.Line(Do(line));
                }

                UiThread.Stop();
            }) { IsBackground = true };
            reader.Start();
            UiThread.Run();
        }

        /// <summary>One typed command, run on the main thread; gives what the phone then shows: the command's own
        /// answer, else the screen once the app has settled.</summary>
        public static string Do(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var verb = parts[0].ToLowerInvariant();
            var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            if (verb == "wait")
            {
                Thread.Sleep(TimeSpan.FromSeconds(double.TryParse(rest, out var s) ? s : 2));
                Settle(20);
                return Read(Screen.Show);
            }

            if (!new[] { "show", "tap", "type", "enter", "pick", "menu", "back", "answer" }.Contains(verb)) return Help;

            string answer = null;
            Screen.Busy = true;
            try
            {
                try { UiThread.Invoke(() => { answer = Screen.Command(verb, rest); return Task.CompletedTask; }); }
                catch (Exception ex) { answer = "[exception from the app] " + ex; }
                if (answer != null) return answer;
                Settle(20);
                return Read(Screen.Show);
            }
            finally
            {
                Screen.Busy = false;
            }
        }

        private static string Read(Func<string> read)
        {
            string text = null;
            try { UiThread.Invoke(() => { text = read(); return Task.CompletedTask; }); }
            catch (Exception ex) { text = "[exception from the app while the screen was drawn; a phone would close the app] " + ex; }
            return text;
        }

        private static void Print(Func<string> read) => Out.Line(Read(read));

        /// <summary>Waits until the main thread has had nothing to do for half a second and no loading
        /// indicator shows, at most the given seconds.</summary>
        public static void Settle(double seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
                if (UiThread.IsIdle && DateTime.UtcNow.Ticks - UiThread.LastWork > TimeSpan.TicksPerMillisecond * 500
                    && !Acr.UserDialogs.UserDialogs.IsLoading) return;
            }
        }
    }

    /// <summary>The host's output: one line at a time, from any thread.</summary>
    public static class Out
    {
        public static void Line(string text)
        {
            lock (typeof(Out)) Console.WriteLine(text);
        }
    }
}
