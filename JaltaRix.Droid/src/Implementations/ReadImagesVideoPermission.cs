/*
 * A custom Xamarin.Essentials permission, registered with the DependencyService, that covers
 * reading media images and videos. The base class does the checking and requesting from the list
 * that RequiredPermissions returns.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaRix.XamarinCore.Interfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.ReadImagesVideoPermission))]
namespace JaltaRix.Droid.Implementations
{
    public class ReadImagesVideoPermission : Permissions.BasePlatformPermission, IReadImagesVideoPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                var required = new List<(string androidPermission, bool isRuntime)>();

                // Both entries are flagged as runtime permissions, so the base class requests them
                // from the user rather than treating them as install-time grants.
                required.Add((Android.Manifest.Permission.ReadMediaImages, true));
                required.Add((Android.Manifest.Permission.ReadMediaVideo, true));

                return required.ToArray();
            }
        }
    }
}
