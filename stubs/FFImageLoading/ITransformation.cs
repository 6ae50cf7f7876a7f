// Stands in for Xamarin.FFImageLoading, which no registry here serves.
namespace FFImageLoading.Work
{
    /// <summary>A change applied to a loaded image before it is shown (see FFImageLoading.Transformations).</summary>
    public interface ITransformation
    {
    }
}
