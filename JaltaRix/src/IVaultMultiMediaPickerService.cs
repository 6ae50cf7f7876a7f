/*
 * Declares async photo and video picking under an optional parent item ID, plus a cleanup call.
 */
using System.Threading.Tasks;
namespace JaltaRix
{
    public interface IVaultMultiMediaPickerService
    {
        Task PickPhotosAsync(int? parentItemID);

        Task PickVideosAsync(int? parentItemID);

        void Clean();
    }
}
