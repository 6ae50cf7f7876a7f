// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>The app's settings, kept in preferences.json in the data folder (see KeyValueFile). Without a
    /// shared name a value goes to the app's own group.</summary>
    public static class Preferences
    {
        private const string AppGroup = "";

        private static readonly KeyValueFile Store = new KeyValueFile("preferences.json", false);

        public static bool ContainsKey(string key) => Store.Contains(AppGroup, key);

        public static void Remove(string key) => Store.Set(AppGroup, key, null);

        /// <summary>Clears every key of the shared group named sharedName.</summary>
        public static void Clear(string sharedName) => Store.Clear(sharedName ?? AppGroup);

        public static string Get(string key, string defaultValue) => Store.Get(AppGroup, key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Store.Get(AppGroup, key), out var value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) =>
            int.TryParse(Store.Get(AppGroup, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static long Get(string key, long defaultValue) =>
            long.TryParse(Store.Get(AppGroup, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) =>
            DateTime.TryParse(Store.Get(AppGroup, key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value)
                ? value
                : defaultValue;

        /// <summary>A null value removes the key.</summary>
        public static void Set(string key, string value) => Store.Set(AppGroup, key, value);

        public static void Set(string key, bool value) => Store.Set(AppGroup, key, value.ToString());

        public static void Set(string key, int value) => Store.Set(AppGroup, key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, long value) => Store.Set(AppGroup, key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, DateTime value) => Store.Set(AppGroup, key, value.ToString("o", CultureInfo.InvariantCulture));
    }
}
