// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    /// <summary>The phone's permissions: the user of this machine has granted the app all it asks for, so a
    /// check or request answers Granted and no reason needs showing first.</summary>
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().ShouldShowRationale();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();

            public abstract bool ShouldShowRationale();
        }

        public class BasePlatformPermission : BasePermission
        {
            /// <summary>The Android permissions behind this one (the Android head's own permissions name theirs).</summary>
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new (string androidPermission, bool isRuntime)[0];

            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync()
            {
                DeviceHost.Record($"permission granted: {GetType().Name}");
                return Task.FromResult(PermissionStatus.Granted);
            }

            public override bool ShouldShowRationale() => false;
        }

        public class Camera : BasePlatformPermission
        {
        }

        public class Microphone : BasePlatformPermission
        {
        }

        public class StorageRead : BasePlatformPermission
        {
        }

        public class StorageWrite : BasePlatformPermission
        {
        }
    }
}
