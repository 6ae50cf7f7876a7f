// Stand-in for Mono.Android's Java.Util.Date. No registry here serves Mono.Android. A date made here keeps its
// instant and prints as java.util.Date does (in UTC, this machine's zone for the device).
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public class Date : Java.Lang.Object
    {
        readonly long time;

        public Date(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The instant, in milliseconds since 1970-01-01T00:00:00Z.</summary>
        public Date(long date) { time = date; }

        public long Time => time;

        /// <summary>As java.util.Date prints: "EEE MMM dd HH:mm:ss zzz yyyy".</summary>
        public override string ToString() =>
            DateTimeOffset.FromUnixTimeMilliseconds(time).UtcDateTime.ToString("ddd MMM dd HH:mm:ss 'UTC' yyyy", CultureInfo.InvariantCulture);
    }
}
