// Stands in for Xamarin.FFImageLoading.Forms, which no registry here serves.
using System;

namespace FFImageLoading.Forms
{
    /// <summary>The arguments of CachedImage's events.</summary>
    public static class CachedImageEvents
    {
        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(Exception exception)
            {
                Exception = exception;
            }

            public Exception Exception { get; }
        }

        /// <summary>
        /// Carries nothing here, whereas the library's finish arguments hold the finished work
        /// item.
        /// </summary>
        public class FinishEventArgs : EventArgs
        {
        }

        public class DownloadProgressEventArgs : EventArgs
        {
            public DownloadProgressEventArgs(DownloadProgress downloadProgress)
            {
                DownloadProgress = downloadProgress;
            }

            public DownloadProgress DownloadProgress { get; }
        }
    }
}
