// Stand-in for Mono.Android's Android.OS types: Bundle (saved state / extras), Build (the device's OS version) and
// Environment (standard folders). No registry here serves Mono.Android. The device stands as an Android 13 phone.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33,
    }

    [Register("android/os/Build", DoNotGenerateAcw = true)]
    public class Build : Java.Lang.Object
    {
        [Register("android/os/Build$VERSION", DoNotGenerateAcw = true)]
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    [Register("android/os/Bundle", DoNotGenerateAcw = true)]
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public Bundle() { }

        public void PutString(string key, string value) { strings[key] = value; }

        public string GetString(string key) => strings.TryGetValue(key, out var v) ? v : null;
    }

    [Register("android/os/Environment", DoNotGenerateAcw = true)]
    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDownloads => "Download";
    }
}
