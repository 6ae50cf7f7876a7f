/*
 * Opens the system picker so the user can choose several photos or videos for the vault upload
 * flow. PickPhotosAsync and PickVideosAsync pass a MIME pattern and a chooser title to
 * PickMediaAsync. PickMediaAsync records the target parent item on the shared upload manager,
 * obtains read permission and starts the chooser. The chosen items go to the current activity's
 * result handling under request code 1234, not to this method. Clean deletes the temporary folder
 * that sits beside the app's personal folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.Content;
using JaltaRix.Interfaces;
using JaltaRix.XamarinCore.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.VaultMultiMediaPickerService))]
namespace JaltaRix.Droid.Implementations
{
    public class VaultMultiMediaPickerService : IVaultMultiMediaPickerService
    {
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
                if (parentItemID.HasValue)
                {
                    // Set before permissions are requested, so the upload manager holds the
                    // destination when the picker result arrives. A null parentItemID keeps
                    // whatever value was stored before.
                    App.VaultUploadManager.AndroidUploadParentItemID = parentItemID;
                }

                var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    if (Permissions.ShouldShowRationale<Permissions.StorageRead>())
                    {
                        status = await Permissions.RequestAsync<Permissions.StorageRead>();
                    }
                    else
                    {
                        status = await Permissions.RequestAsync<Permissions.StorageRead>();
                    }
                }

                // On Android 13 and later, the image-and-video read permission replaces the
                // storage-read result, so that permission alone decides whether the picker opens.
                if (DeviceInfo.Platform.Equals(DevicePlatform.Android) && DeviceInfo.Version.Major >= 13)
                {
                    var readImagesVideoPermission = DependencyService.Get<IReadImagesVideoPermission>();
                    var permission = await readImagesVideoPermission.CheckStatusAsync();
                    if (permission != PermissionStatus.Granted)
                    {
                        permission = await readImagesVideoPermission.RequestAsync();
                    }

                    status = permission;
                }

                // Sanity check before doing anything
                if (status == PermissionStatus.Granted)
                {
                    var pickerIntent = new Intent(Intent.ActionPick);
                    pickerIntent.SetType(type);
                    // Lets the user select more than one item in a single pick.
                    pickerIntent.PutExtra(Intent.ExtraAllowMultiple, true);

                    var pickerIntentChooser = Intent.CreateChooser(pickerIntent, title);
                    Xamarin.Essentials.Platform.CurrentActivity.StartActivityForResult(pickerIntentChooser, 1234);
                }

            }
            catch (Exception ex)
            {
                // Errors are only written to the console, and the returned task still completes
                // normally.
                Console.WriteLine(ex.ToString());
            }
        }

        public void Clean()
        {
            var base_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Resolves to a tmp folder that is a sibling of the personal folder. The folder and
            // everything in it are removed, and a missing folder is ignored.
            var tmpPath = Path.Combine(base_path, "..", "tmp");
            if (Directory.Exists(tmpPath))
            {
                Directory.Delete(tmpPath, true);
            }
        }
    }
}
