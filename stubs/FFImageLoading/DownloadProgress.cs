// Stands in for Xamarin.FFImageLoading, which no registry here serves.
namespace FFImageLoading
{
    /// <summary>Bytes of an image download received so far (Current) out of its length (Total, 0 when unknown).</summary>
    public struct DownloadProgress
    {
        public DownloadProgress(int current, int total)
        {
            Current = current;
            Total = total;
        }

        public int Current { get; }

        public int Total { get; }
    }
}
