// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>The app's name and version, read from the program's entry assembly: its name is the package name,
    /// its version (major.minor.build) the version string, its fourth part the build.</summary>
    public static class AppInfo
    {
        private static Assembly App => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string PackageName => App.GetName().Name;

        public static string VersionString
        {
            get
            {
                var informational = App.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                if (!string.IsNullOrEmpty(informational))
                {
                    // "1.2.3+commit" → "1.2.3"
                    var plus = informational.IndexOf('+');
                    return plus >= 0 ? informational.Substring(0, plus) : informational;
                }

                return Version.ToString(3);
            }
        }

        public static string BuildString => Math.Max(Version.Revision, 0).ToString();

        /// <summary>Opens the app's page in the phone's settings.</summary>
        public static void ShowSettingsUI()
        {
            DeviceHost.Record($"settings: {PackageName}");
        }

        private static Version Version => App.GetName().Version ?? new Version(1, 0, 0, 0);
    }
}
