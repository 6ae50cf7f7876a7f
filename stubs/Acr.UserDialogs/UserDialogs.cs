// Stands in for Acr.UserDialogs, which no registry here serves.
// Toasts and loading indicators have no screen here: they are kept below, where the phone host reads and prints
// them (the shown toast until its Duration ends, a log of recent toasts, whether a loading indicator shows).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        private const int ToastLogSize = 50;

        private static readonly object Gate = new object();

        private static readonly List<ToastConfig> ToastLogItems = new List<ToastConfig>();

        private static readonly List<ProgressDialog> ShowingLoadings = new List<ProgressDialog>();

        public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();

        /// <summary>The toast on screen now (null once its Duration has passed or it was disposed).</summary>
        public static ToastConfig CurrentToast { get; private set; }

        /// <summary>The last toasts shown, oldest first.</summary>
        public static IReadOnlyList<ToastConfig> ToastLog
        {
            get
            {
                lock (Gate)
                {
                    return ToastLogItems.ToArray();
                }
            }
        }

        /// <summary>Raised when a toast is shown.</summary>
        public static event EventHandler<ToastConfig> ToastShown;

        /// <summary>Whether a loading indicator is shown.</summary>
        public static bool IsLoading
        {
            get
            {
                lock (Gate)
                {
                    return ShowingLoadings.Count > 0;
                }
            }
        }

        /// <summary>The title of the loading indicator shown last (null when none shows).</summary>
        public static string LoadingTitle
        {
            get
            {
                lock (Gate)
                {
                    return ShowingLoadings.LastOrDefault()?.Title;
                }
            }
        }

        /// <summary>Raised when a loading indicator is shown or hidden.</summary>
        public static event EventHandler LoadingChanged;

        internal static void ShowToast(ToastConfig config)
        {
            lock (Gate)
            {
                CurrentToast = config;
                ToastLogItems.Add(config);
                if (ToastLogItems.Count > ToastLogSize)
                {
                    ToastLogItems.RemoveAt(0);
                }
            }

            ToastShown?.Invoke(null, config);
        }

        internal static void EndToast(ToastConfig config)
        {
            lock (Gate)
            {
                if (CurrentToast == config)
                {
                    CurrentToast = null;
                }
            }
        }

        internal static void SetLoading(ProgressDialog dialog, bool showing)
        {
            bool changed;
            lock (Gate)
            {
                changed = showing ? !ShowingLoadings.Contains(dialog) : ShowingLoadings.Contains(dialog);
                if (changed && showing)
                {
                    ShowingLoadings.Add(dialog);
                }
                else if (changed)
                {
                    ShowingLoadings.Remove(dialog);
                }
            }

            if (changed)
            {
                LoadingChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
