/*
 * Opens the Android system picker for images or videos once storage permission is granted, and
 * deletes a scratch folder. PickPhotosAsync and PickVideosAsync each pass a MIME pattern and
 * chooser title to PickMediaAsync. That method stores the parent item ID on App.VaultUploadManager
 * and starts the chooser for a result. The picked items come back to the current activity through
 * Android's activity-result mechanism, not as a return value here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.MultiMediaPickerService))]
namespace JaltaRix.Droid.Implementations
{
    public class MultiMediaPickerService : IMultiMediaPickerService
    {
        public event EventHandler<TPLocalVaultFile> OnMediaPicked;

        public event EventHandler<IList<TPLocalVaultFile>> OnMediaPickedCompleted;

        public async Task PickPhotosAsync(int? parentItemID)
        {
            await PickMediaAsync("image/*", "Select Images", parentItemID);
        }

        public async Task PickVideosAsync(int? parentItemID)
        {
            await PickMediaAsync("video/*", "Select Videos", parentItemID);
        }

        public async Task PickMediaAsync(string type, string title, int? parentItemID)
        {
            try
            {
                string parentItemIdString = String.Empty; ;
                // A null ID leaves whatever value an earlier call stored on the upload manager.
                if (parentItemID.HasValue)
                {
                    App.VaultUploadManager.AndroidUploadParentItemID = parentItemID;
                }

                // Permission is requested only when not already granted, and the status is re-read
                // from the request result so that a denial skips the picker.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {
                    Intent pickerIntent = new Intent(Intent.ActionPick);
                    pickerIntent.SetType(type);

                    // ExtraAllowMultiple lets the user select several items in one pick.
                    pickerIntent.PutExtra(Intent.ExtraAllowMultiple, true);
                    var pickerIntentChooser = Intent.CreateChooser(pickerIntent, title);

                    // The activity's result handler has to match this request code to recognise
                    // the picker's reply.
                    CrossCurrentActivity.Current.Activity.StartActivityForResult(pickerIntentChooser, 1234);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; the returned task still completes
                // normally.
                System.Console.WriteLine(ex.ToString());
            }
        }

        public void Clean()
        {
            string directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The ".." segment climbs one level above the Personal folder, so the target is a tmp
            // folder beside it.
            string tmpDirectory = System.IO.Path.Combine(directoryPath, "..", "tmp");
            if (System.IO.Directory.Exists(tmpDirectory))
            {
                // Directory.Delete with recursion also removes any files still in the folder.
                System.IO.Directory.Delete(tmpDirectory, true);
            }
        }
    }
}
