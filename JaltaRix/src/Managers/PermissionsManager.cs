/*
 * Checks runtime permissions through Xamarin.Essentials and requests them when allowed.
 * HasVideoCallingPermissions checks the camera and then the microphone. It requests each one only
 * if it is not already granted and the caller passes shouldAskForPermission, and it returns true
 * only when both end up granted. HasAndroidMediaPermissionsAsync always requests when access is
 * missing. On Android with an OS major version of 13 or higher it uses a platform service; on
 * lower versions it uses the storage-write permission.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace JaltaRix.Managers
{
  public static class PermissionsManager
  {
    public static async Task<bool> HasVideoCallingPermissions(bool shouldAskForPermission)
    {
      var cameraPermission = await Xamarin.Essentials.Permissions.CheckStatusAsync<Camera>();

      // With shouldAskForPermission false, the status from the check is kept as it is, so no
      // prompt appears.
      if(cameraPermission != PermissionStatus.Granted && shouldAskForPermission)
      {
        if (Xamarin.Essentials.Permissions.ShouldShowRationale<Camera>())
        {
          cameraPermission = await Xamarin.Essentials.Permissions.RequestAsync<Camera>();
        }
        else
        {
          cameraPermission = await Xamarin.Essentials.Permissions.RequestAsync<Camera>();
        }
      }

      var microphonePermission = await Xamarin.Essentials.Permissions.CheckStatusAsync<Microphone>();


      if (microphonePermission != PermissionStatus.Granted && shouldAskForPermission)
      {
        if (Xamarin.Essentials.Permissions.ShouldShowRationale<Microphone>())
        {
          microphonePermission = await Xamarin.Essentials.Permissions.RequestAsync<Microphone>();
        }
        else
        {
          microphonePermission = await Xamarin.Essentials.Permissions.RequestAsync<Microphone>();
        }
      }

      // Both must be Granted; for example, a granted camera with a denied microphone gives false.
      return cameraPermission == PermissionStatus.Granted && microphonePermission == PermissionStatus.Granted;
      
    }
    
    public static async Task<bool> HasAndroidMediaPermissionsAsync()
    {
      // Starts as Denied, so on any platform other than Android the method returns false.
      var androidMediaPermission = PermissionStatus.Denied;
      if (Xamarin.Essentials.DeviceInfo.Platform.Equals(DevicePlatform.Android) && Xamarin.Essentials.DeviceInfo.Version.Major >= 13)
      {
        // A platform implementation registered with the Xamarin.Forms DependencyService performs
        // both the check and the request.
        var manager = DependencyService.Get<XamarinCore.Interfaces.IReadImagesVideoPermission>();
        androidMediaPermission = await manager.CheckStatusAsync();
        if (androidMediaPermission != PermissionStatus.Granted)
        {
          androidMediaPermission = await manager.RequestAsync();
        }
      }
      else if(Xamarin.Essentials.DeviceInfo.Platform.Equals(DevicePlatform.Android))
      {
        // Below major version 13, media access follows the storage-write permission.
        androidMediaPermission = await Xamarin.Essentials.Permissions.CheckStatusAsync<StorageWrite>();
        if (androidMediaPermission != PermissionStatus.Granted)
        {
          if (Xamarin.Essentials.Permissions.ShouldShowRationale<StorageWrite>())
          {
            androidMediaPermission = await Xamarin.Essentials.Permissions.RequestAsync<StorageWrite>();
          }
          else
          {
            androidMediaPermission = await Xamarin.Essentials.Permissions.RequestAsync<StorageWrite>();
          }
        }
      }

      return androidMediaPermission == PermissionStatus.Granted;
    }

  }
}
