// Stand-in for FFImageLoading.Forms' Android platform part (FFImageLoading.Forms.Platform: CachedImageRenderer).
// No registry here serves it. Init readies the renderer; on this machine images are not drawn.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer)
        {
            IsInitialized = true;
        }
    }
}
