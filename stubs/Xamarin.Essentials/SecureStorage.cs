// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>Secrets, kept in securestorage.json in the data folder (see KeyValueFile), readable by the user
    /// alone. The tasks are complete when returned (callers read .Result on the main thread).</summary>
    public static class SecureStorage
    {
        private const string Group = "";

        private static readonly KeyValueFile Store = new KeyValueFile("securestorage.json", true);

        /// <summary>The kept value, null when there is none.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(Group, key));

        /// <summary>Keeps the value; null removes the key.</summary>
        public static Task SetAsync(string key, string value)
        {
            Store.Set(Group, key, value);
            return Task.CompletedTask;
        }

        /// <summary>Removes the key; false when there was none.</summary>
        public static bool Remove(string key)
        {
            var had = Store.Contains(Group, key);
            Store.Set(Group, key, null);
            return had;
        }

        /// <summary>Removes every key.</summary>
        public static void RemoveAll() => Store.Clear(Group);
    }
}
