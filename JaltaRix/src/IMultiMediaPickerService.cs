/*
 * Contract for picking photos or videos, each with an optional parent item ID, plus a synchronous
 * Clean call.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaltaRix
{
    public interface IMultiMediaPickerService
    {
        Task PickPhotosAsync(int? parentItemID);
        Task PickVideosAsync(int? parentItemID);
        void Clean();

    }
}
