/*
 * Checks and requests one permission, both returning a Xamarin.Essentials PermissionStatus
 * asynchronously.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace JaltaRix.XamarinCore.Interfaces
{
    public interface IReadImagesVideoPermission
    {

        Task<PermissionStatus> CheckStatusAsync();

        Task<PermissionStatus> RequestAsync();
    }
}
