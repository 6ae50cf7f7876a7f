// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
// This class is the stand-in's own: what the phone would do in front of the user (open a browser, dial, write an
// email, copy text) is written to Activity for the phone host to print, and the host says which file the
// pickers and the camera give.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class DeviceHost
    {
        /// <summary>The variable a picker reads its file from when NextPickedFile is not set.</summary>
        public const string PickFileVariable = "ESSENTIALS_PICK_FILE";

        /// <summary>The variable naming the folder Preferences and SecureStorage keep their files in.</summary>
        public const string DataFolderVariable = "ESSENTIALS_DATA_DIR";

        private const int ActivitySize = 200;

        private static readonly List<string> ActivityItems = new List<string>();

        /// <summary>The file the next picker or camera call gives (used once); else the file named by
        /// ESSENTIALS_PICK_FILE; with neither the user has cancelled.</summary>
        public static string NextPickedFile { get; set; }

        /// <summary>What the phone did for the app, oldest first ("browser: https://...").</summary>
        public static IReadOnlyList<string> Activity
        {
            get
            {
                lock (ActivityItems)
                {
                    return ActivityItems.ToArray();
                }
            }
        }

        public static event EventHandler<string> ActivityAdded;

        internal static void Record(string entry)
        {
            lock (ActivityItems)
            {
                ActivityItems.Add(entry);
                if (ActivityItems.Count > ActivitySize)
                {
                    ActivityItems.RemoveAt(0);
                }
            }

            ActivityAdded?.Invoke(null, entry);
        }

        internal static string TakePickedFile()
        {
            var path = NextPickedFile;
            NextPickedFile = null;
            if (string.IsNullOrEmpty(path))
            {
                path = Environment.GetEnvironmentVariable(PickFileVariable);
            }

            return string.IsNullOrEmpty(path) ? null : path;
        }
    }
}
