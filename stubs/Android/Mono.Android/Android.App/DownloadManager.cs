// Stand-in for Mono.Android's Android.App.DownloadManager (the device's download service). No registry here serves
// Mono.Android. Requests are queued in memory and get ids; nothing is fetched on this machine, so a request never
// completes and has no downloaded file.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.App
{
    [Flags]
    public enum DownloadNetwork
    {
        Mobile = 1,
        Wifi = 2,
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
        Hidden = 2,
    }

    [Register("android/app/DownloadManager", DoNotGenerateAcw = true)]
    public class DownloadManager : Java.Lang.Object
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
        public const string ActionViewDownloads = "android.intent.action.VIEW_DOWNLOADS";
        public const string ExtraDownloadId = "extra_download_id";

        readonly Dictionary<long, Request> queue = new Dictionary<long, Request>();
        long lastId;

        public long Enqueue(Request request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            lock (queue)
            {
                // Ids count up from 1 for each manager on its own, so two managers both hand out
                // 1; Android takes its ids from the one downloads database of the device.
                queue[++lastId] = request;
                return lastId;
            }
        }

        /// <summary>Null: nothing is downloaded on this machine.</summary>
        public Android.Net.Uri GetUriForDownloadedFile(long id) => null;

        /// <summary>Null: nothing is downloaded on this machine.</summary>
        public string GetMimeTypeForDownloadedFile(long id) => null;

        [Register("android/app/DownloadManager$Request", DoNotGenerateAcw = true)]
        public class Request : Java.Lang.Object
        {
            /// <summary>
            /// Only a null URI is refused here; Android's Request also throws
            /// IllegalArgumentException for a URI that is not http or https.
            /// </summary>
            public Request(Android.Net.Uri uri) { Uri = uri ?? throw new ArgumentNullException(nameof(uri)); }

            public Android.Net.Uri Uri { get; }
            public DownloadNetwork AllowedNetworkTypes { get; private set; }
            public DownloadVisibility NotificationVisibility { get; private set; }
            public string Description { get; private set; }
            public string MimeType { get; private set; }
            public string DestinationDirType { get; private set; }
            public string DestinationSubPath { get; private set; }

            public Request SetAllowedNetworkTypes(DownloadNetwork flags) { AllowedNetworkTypes = flags; return this; }
            public Request SetNotificationVisibility(DownloadVisibility visibility) { NotificationVisibility = visibility; return this; }
            public Request SetDescription(string description) { Description = description; return this; }
            public Request SetMimeType(string mimeType) { MimeType = mimeType; return this; }

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                DestinationDirType = dirType;
                DestinationSubPath = subPath;
                return this;
            }
        }
    }
}
