// Stands in for Xamarin.FFImageLoading, which no registry here serves.
namespace FFImageLoading.Cache
{
    /// <summary>Where a loaded image is kept for the next load of the same source (None: nowhere).</summary>
    public enum CacheType
    {
        None,
        Disk,
        All
    }
}
