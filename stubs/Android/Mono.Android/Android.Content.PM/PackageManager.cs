// Stand-in for Mono.Android's Android.Content.PM types (the installed app's package information). No registry here
// serves Mono.Android. The installed app is the program running: its entry assembly's name and version.
using System;
using System.Reflection;
using Android.Runtime;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        Orientation = 0x80,
        ScreenSize = 0x400,
        Density = 0x1000,
    }

    [Register("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    [Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
    public class PackageManager : Java.Lang.Object
    {
        internal static Assembly Entry => Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly;

        internal static string EntryName => Entry.GetName().Name;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != EntryName)
                throw new NameNotFoundException(packageName);
            var informational = Entry.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // The flags are ignored here, so PackageInfoFlags.Activities fills in no activity list
            // as Android would.
            return new PackageInfo { PackageName = packageName, VersionName = informational ?? Entry.GetName().Version?.ToString() };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
