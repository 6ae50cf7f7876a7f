/*
 * Opens the system downloads screen for shared code by starting the platform's view-downloads
 * intent from the running MainActivity instance, which must already exist when OpenDownloadsFolder
 * is called.
 */
using JaltaRix.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Helpers.NativeAndroidActivity))]
namespace JaltaRix.Droid.Helpers
{
    public class NativeAndroidActivity : INativeActivity
    {
        public NativeAndroidActivity()
        {
        }

        public void OpenDownloadsFolder()
        {
            MainActivity.CurrentInstance.StartActivity(new Android.Content.Intent(Android.App.DownloadManager.ActionViewDownloads));
        }
    }
}
