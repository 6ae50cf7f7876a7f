/*
 * Hands file downloads to the Android system DownloadManager, which saves them in the public
 * Downloads folder and shows a notification when done. The service tracks only one download at a
 * time. The async start methods first await the media-permission check; the synchronous ones skip
 * it. Attachment starts record item, thread and library values, which
 * LogSuccessfulAttachmentRequestAsync later sends to the attachment API once the caller reports
 * completion. The expected order is: start, let the system finish, then call
 * SetDownloadTaskComplete and optionally the logger. Exceptions go to RaygunHelper and become
 * false or a quiet return.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using System;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models.Messaging;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Android.App;
using Android.Webkit;
using Android.Content.PM;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.BackgroundDownloadService))]
namespace JaltaRix.Droid.Implementations
{
    /// <summary>
    /// Allows one tracked download at a time: while _hasDownloadTask is set, the start methods
    /// return false without enqueuing, and only SetDownloadTaskComplete clears it.
    /// </summary>
    public class BackgroundDownloadService : IBackgroundDownloadService
    {
        /// <summary>
        /// Set only after Enqueue returns, so a start that throws before or during enqueuing leaves
        /// the service free for another attempt.
        /// </summary>
        private bool _hasDownloadTask = false;
        /// <summary>
        /// Metadata for the current attachment download, set by the attachment start methods and
        /// read by LogSuccessfulAttachmentRequestAsync; a null ID means nothing will be logged.
        /// </summary>
        private int? _attachmentItemID = null;
        private int? _attachmentThreadID = null;
        /// <summary>
        /// Nullable, but ClearAttachmentMetadata resets it to false rather than null; the logger
        /// treats null and false alike.
        /// </summary>
        private bool? _isFromLibrary = null;
        /// <summary>
        /// Used by the plain file starts so that IDs left from an earlier attachment can't be
        /// logged against an unrelated download.
        /// </summary>
        private void ClearAttachmentMetadata()
        {
            _attachmentItemID = null;
            _attachmentThreadID = null;
            _isFromLibrary = false;
        }
        public void SetDownloadTaskComplete()
        {
            _hasDownloadTask = false;
        }
        /// <summary>
        /// Sends a log request only when complete is true and both IDs are present; otherwise it
        /// does nothing and keeps the stored metadata. Example: complete true, item 12, thread null
        /// gives no API call and no change to the fields.
        /// </summary>
        public async Task LogSuccessfulAttachmentRequestAsync(bool complete)
        {
            try
            {
                MyAttachmentApiService attService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();
                bool fromLibrary = _isFromLibrary.HasValue ? _isFromLibrary.Value : false;
                if (complete && _attachmentItemID.HasValue && _attachmentThreadID.HasValue)
                {
                    LogAttachmentDownloadSuccessfulRequest request = new LogAttachmentDownloadSuccessfulRequest()
                    {
                        AttachmentItemID = _attachmentItemID.Value,
                        AttachmentThreadID = _attachmentThreadID.Value,
                        IsFromLibrary = fromLibrary
                    };

                    // The result is not inspected. Metadata is cleared only after the call
                    // returns, so an exception from the API skips the clear and leaves the IDs in
                    // place.
                    LogAttachmentDownloadSuccessfulResult result = await attService.LogSuccessfulAttachmentRequestAsync(request);

                    ClearAttachmentMetadata();
                }
            }
            catch (Exception ex)
            {
                // Failures are only reported; the caller's awaited Task still completes normally.
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// The permission check runs before the busy check, so a denied permission returns false
        /// whether or not a download is already running.
        /// </summary>
        public async Task<bool> StartDownloadFileFromUrlAsync(string url, string fileName)
        {
            try
            {
                bool status = await PermissionsManager.HasAndroidMediaPermissionsAsync();
                if (status)
                {
                    if (_hasDownloadTask)
                    {
                        return false;
                    }

                    // Drops attachment IDs from an earlier attachment download so this plain
                    // download is never logged as one.
                    ClearAttachmentMetadata();

                    // '#' is removed before the name is used as the destination file and for the
                    // MIME lookup. A null fileName throws here, and the method ends in the catch
                    // with false.
                    fileName = fileName.Replace("#", "");
                    Android.Net.Uri fileUri = Android.Net.Uri.Parse(url);

                    // The service comes from the current activity, so a foreground activity is
                    // needed; if Platform.CurrentActivity is null this throws and the method
                    // returns false.
                    DownloadManager downloadManager = (DownloadManager)Platform.CurrentActivity.GetSystemService(Context.DownloadService);
                    DownloadManager.Request downloadRequest = new DownloadManager.Request(fileUri);
                    downloadRequest.SetAllowedNetworkTypes(DownloadNetwork.Mobile | DownloadNetwork.Wifi);
                    downloadRequest.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                    downloadRequest.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, fileName);
                    downloadRequest.SetMimeType(GetMimeTypeFromFileName(fileName));
                    downloadRequest.SetDescription("DraneVel Download.");
                    downloadManager.Enqueue(downloadRequest);

                    // Reached only after Enqueue succeeded.
                    _hasDownloadTask = true;

                    return _hasDownloadTask;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The synchronous start (the form the iOS head serves; Android callers await the async
        /// one). Same one-at-a-time rule and request as StartDownloadFileFromUrlAsync, without the
        /// media-permission prompt, which can only be awaited.
        /// </summary>
        public bool StartDownloadFileFromUrl(string url, string fileName)
        {
            try
            {
                if (_hasDownloadTask)
                {
                    return false;
                }

                ClearAttachmentMetadata();
                // Builds and enqueues the same request as the async path.
                EnqueueDownload(url, fileName);

                _hasDownloadTask = true;
                return _hasDownloadTask;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The synchronous form of StartDownloadAttachmentAsync, without the media-permission prompt.
        /// </summary>
        public bool StartDownloadAttachment(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null)
        {
            try
            {
                if (_hasDownloadTask)
                {
                    return false;
                }

                // Stored before EnqueueDownload runs; if that throws, these values stay set while
                // the busy flag stays false.
                _attachmentItemID = attachmentItemID;
                _attachmentThreadID = attachmentThreadID;
                _isFromLibrary = isFromLibrary;
                EnqueueDownload(url, fileName);

                _hasDownloadTask = true;
                return _hasDownloadTask;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The request the start methods hand to the system DownloadManager ('#' removed from the name).
        /// </summary>
        private static void EnqueueDownload(string url, string fileName)
        {
            fileName = fileName.Replace("#", "");
            Android.Net.Uri fileUri = Android.Net.Uri.Parse(url);

            DownloadManager downloadManager = (DownloadManager)Platform.CurrentActivity.GetSystemService(Context.DownloadService);
            DownloadManager.Request downloadRequest = new DownloadManager.Request(fileUri);
            downloadRequest.SetAllowedNetworkTypes(DownloadNetwork.Mobile | DownloadNetwork.Wifi);
            downloadRequest.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
            downloadRequest.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, fileName);
            downloadRequest.SetMimeType(GetMimeTypeFromFileName(fileName));
            downloadRequest.SetDescription("DraneVel Download.");
            downloadManager.Enqueue(downloadRequest);
        }

        /// <summary>
        /// Takes the extension via MimeTypeMap.GetFileExtensionFromUrl and maps it, e.g.
        /// "report.pdf" gives "pdf", then "application/pdf". An extension the map doesn't know
        /// gives null, which is passed to SetMimeType as it is.
        /// </summary>
        private static string GetMimeTypeFromFileName(string fileName)
        {
            return MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl(fileName));
        }

        /// <summary>
        /// Unlike the plain start, it overwrites the metadata with the given values (nulls
        /// included) instead of clearing it, so a later LogSuccessfulAttachmentRequestAsync can
        /// report this download.
        /// </summary>
        public async Task<bool> StartDownloadAttachmentAsync(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null)
        {
            try
            {
                bool status = await PermissionsManager.HasAndroidMediaPermissionsAsync();
                if (status)
                {
                    if (_hasDownloadTask)
                    {
                        return false; 
                    }

                    _attachmentItemID = attachmentItemID;
                    _attachmentThreadID = attachmentThreadID;
                    _isFromLibrary = isFromLibrary;

                    // Same request building as EnqueueDownload; changes to the request must be
                    // made in all three places.
                    fileName = fileName.Replace("#", "");
                    Android.Net.Uri fileUri = Android.Net.Uri.Parse(url);

                    DownloadManager downloadManager = (DownloadManager)Platform.CurrentActivity.GetSystemService(Context.DownloadService);
                    DownloadManager.Request downloadRequest = new DownloadManager.Request(fileUri);
                    downloadRequest.SetAllowedNetworkTypes(DownloadNetwork.Mobile | DownloadNetwork.Wifi);
                    downloadRequest.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                    downloadRequest.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, fileName);
                    downloadRequest.SetMimeType(GetMimeTypeFromFileName(fileName));
                    downloadRequest.SetDescription("DraneVel Download.");
                    downloadManager.Enqueue(downloadRequest);

                    _hasDownloadTask = true;
                    return _hasDownloadTask;
                }
                else
                {
                    return false; 
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
    }
}
