// Stands in for Xamarin.FFImageLoading.Transformations, which no registry here serves.
// Nothing here draws images, so the transformation only carries what the XAML sets on it.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>How the image's corners are shaped: rounded, or cut off.</summary>
    public enum CornerTransformType
    {
        AllRounded,
        AllCut
    }

    public class CornersTransformation : ITransformation
    {
        public CornerTransformType CornersTransformType { get; set; }
    }
}
