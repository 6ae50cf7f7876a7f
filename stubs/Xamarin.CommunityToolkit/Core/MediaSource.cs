// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// Written from the app's callers: MediaElement.Source is given a URL string, a MediaSource.FromUri(...),
// or null.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Core
{
    public abstract class MediaSource : Element
    {
        public static MediaSource FromUri(Uri uri) => uri == null ? null : new UriMediaSource { Uri = uri };

        public static implicit operator MediaSource(string source) =>
            string.IsNullOrEmpty(source) ? null : FromUri(new Uri(source, UriKind.RelativeOrAbsolute));

        public static implicit operator MediaSource(Uri uri) => FromUri(uri);
    }

    public sealed class UriMediaSource : MediaSource
    {
        public Uri Uri { get; set; }

        public override string ToString() => Uri?.ToString();
    }
}
