// Stands in for Xamarin.FFImageLoading.Svg.Forms, which no registry here serves.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>A CachedImage whose Source is an SVG file; it loads as CachedImage does (nothing draws here).</summary>
    public class SvgCachedImage : CachedImage
    {
    }
}
