// Stand-in for Mono.Android's Android.Net.Uri. No registry here serves Mono.Android. It keeps the text it was parsed
// from and reads its path the way Android does.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Net
{
    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                int slash = text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? text.Substring(0, colon) : null;
            }
        }

        /// <summary>The authority of a hierarchical URI (content://media/... gives "media"), else null.</summary>
        public string Authority
        {
            get
            {
                int scheme = text.IndexOf("://", StringComparison.Ordinal);
                if (scheme < 0) return null;
                string rest = text.Substring(scheme + 3);
                int end = rest.IndexOfAny(new[] { '/', '?', '#' });
                return end >= 0 ? rest.Substring(0, end) : rest;
            }
        }

        /// <summary>The decoded path segments (after the authority, without query or fragment).</summary>
        public IList<string> PathSegments
        {
            get
            {
                string rest = text;
                int cut = rest.IndexOfAny(new[] { '?', '#' });
                if (cut >= 0) rest = rest.Substring(0, cut);
                int scheme = rest.IndexOf("://", StringComparison.Ordinal);
                if (scheme >= 0)
                {
                    rest = rest.Substring(scheme + 3);
                    int firstSlash = rest.IndexOf('/');
                    rest = firstSlash >= 0 ? rest.Substring(firstSlash) : string.Empty;
                }
                var segments = new List<string>();
                foreach (var part in rest.Split('/', StringSplitOptions.RemoveEmptyEntries))
                    segments.Add(System.Uri.UnescapeDataString(part));
                return segments;
            }
        }

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri u && u.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}
