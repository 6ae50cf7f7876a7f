// Stand-in for Mono.Android's Android.Content.Context (the app's handle on the device). No registry here serves
// Mono.Android and there is no device: a context here keeps the device's services (notification tray, download
// queue) in memory for as long as the process runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract class Context : Java.Lang.Object
    {
        public const string DownloadService = "download";
        public const string NotificationService = "notification";

        // One device: the system services are shared by every context of the process, as on a phone.
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        ContentResolver contentResolver;

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => Application.Context;

        public virtual ContentResolver ContentResolver => contentResolver ??= new ContentResolver(this);

        public virtual PackageManager PackageManager => new PackageManager();

        /// <summary>The app's package: named after the program's entry assembly.</summary>
        public virtual string PackageName => PackageManager.EntryName;

        public virtual Resources Resources => new Resources();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (services.TryGetValue(name, out var service))
                    return service;
                service = name switch
                {
                    NotificationService => new NotificationManager(),
                    DownloadService => new DownloadManager(),
                    _ => null,
                };
                if (service != null)
                    services[name] = service;
                return service;
            }
        }

        /// <summary>No other app or screen can be started on this machine; the request is dropped.</summary>
        public virtual void StartActivity(Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's packaged resources; none are packaged on this machine.</summary>
    [Register("android/content/res/Resources", DoNotGenerateAcw = true)]
    public class Resources : Java.Lang.Object
    {
    }
}
