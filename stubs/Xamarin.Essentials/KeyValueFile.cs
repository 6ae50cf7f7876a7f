// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Named groups of string values kept in one JSON file in the data folder (ESSENTIALS_DATA_DIR, else the user's
    /// application-data folder / the app's package name), so they outlive the app. Every change is written at once.
    /// </summary>
    internal class KeyValueFile
    {
        private readonly string _fileName;
        private readonly bool _private;
        private Dictionary<string, Dictionary<string, string>> _groups;

        public KeyValueFile(string fileName, bool isPrivate)
        {
            _fileName = fileName;
            _private = isPrivate;
        }

        private string FilePath => Path.Combine(DataFolder(), _fileName);

        public string Get(string group, string key)
        {
            lock (this)
            {
                return Groups().TryGetValue(group, out var values) && values.TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool Contains(string group, string key)
        {
            lock (this)
            {
                return Groups().TryGetValue(group, out var values) && values.ContainsKey(key);
            }
        }

        /// <summary>Keeps the value; null removes the key.</summary>
        public void Set(string group, string key, string value)
        {
            lock (this)
            {
                var groups = Groups();
                if (!groups.TryGetValue(group, out var values))
                {
                    values = groups[group] = new Dictionary<string, string>();
                }

                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                Save();
            }
        }

        public void Clear(string group)
        {
            lock (this)
            {
                if (Groups().Remove(group))
                {
                    Save();
                }
            }
        }

        private Dictionary<string, Dictionary<string, string>> Groups()
        {
            if (_groups == null)
            {
                var path = FilePath;
                _groups = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                    : null;
                _groups ??= new Dictionary<string, Dictionary<string, string>>();
            }

            return _groups;
        }

        private void Save()
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(_groups));
            if (_private && !OperatingSystem.IsWindows())
            {
                File.SetUnixFileMode(temp, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }

            File.Move(temp, path, true);
        }

        private static string DataFolder()
        {
            var folder = Environment.GetEnvironmentVariable(DeviceHost.DataFolderVariable);
            if (!string.IsNullOrEmpty(folder))
            {
                return folder;
            }

            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (string.IsNullOrEmpty(appData))
            {
                appData = Path.GetTempPath();
            }

            return Path.Combine(appData, AppInfo.PackageName);
        }
    }
}
