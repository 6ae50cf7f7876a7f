/*
 * Handles attachments on Android. DownloadFileFromUrl first makes sure external-storage write
 * permission is granted, asking the user if needed, then hands the URL to whatever app handles a
 * view intent, so the saving happens outside this app. GetMimeType maps a file name's extension to
 * a MIME type through Android's MimeTypeMap and returns an empty string when the lookup throws.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.Content;
using JaltaRix.Interfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.DownloadManagerAndroid))]
namespace JaltaRix.Droid
{
    public class DownloadManagerAndroid : IAttachmentDownloader
    {
        private readonly Context _context = Android.App.Application.Context;
        
        public DownloadManagerAndroid(){}

        public async Task DownloadFileFromUrl(string sasUrl)
        {
            if (ContextCompat.CheckSelfPermission(_context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                PermissionStatus permissionStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
                
                // If the user refuses, an alert is shown and the method returns without opening
                // anything.
                if (permissionStatus != PermissionStatus.Granted)
                {
                    await UserDialogs.Instance.AlertAsync("Unable to save attachment because the Write to Storage permission was not granted.", "No Write Permission", "OK");
                    return;
                }
            }
            
            // Open the file in an intent so the user can save wherever and view it there
            var url = Android.Net.Uri.Parse(sasUrl);
            Intent intent = new Intent(Intent.ActionView, url);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }

        public Task OpenUrl(string url)
        {
            return Task.CompletedTask;
        }

        public string GetMimeType(string filename)
        {
            try
            {
                string extension = Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(filename);
                // GetMimeTypeFromExtension returns null for an unknown extension; only an
                // exception is turned into an empty string.
                return Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
