using System;

namespace ALRITRA.Core.Helpers
{
    /// <summary>
    /// Byte counts as text with a 1024-based unit, e.g. 1536 with one decimal place gives "1.5 KB".
    /// A negative count keeps its sign: -1536 gives "-1.5 KB".
    /// </summary>
    public static class SizeHelper
    {
        private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" };

        /// <summary>
        /// Rounds to decimalPlaces; a value that rounds up to 1024 moves to the next unit, so
        /// 1048575 bytes with one decimal place gives "1.0 MB" rather than "1024.0 KB".
        /// </summary>
        public static string GetSizeSuffix(long value, int decimalPlaces = 1)
        {
            if (decimalPlaces < 0)
                throw new ArgumentOutOfRangeException(nameof(decimalPlaces));
            if (value < 0)
                return "-" + GetSizeSuffix(-value, decimalPlaces);
            if (value == 0)
                return string.Format("{0:n" + decimalPlaces + "} bytes", 0);

            var (mag, adjustedSize) = Scale(value);

            if (Math.Round(adjustedSize, decimalPlaces) >= 1000 && mag < SizeSuffixes.Length - 1)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:n" + decimalPlaces + "} {1}", adjustedSize, SizeSuffixes[mag]);
        }

        /// <summary>
        /// The space left (maxBytes - usedBytes) with one decimal place cut off rather than rounded,
        /// so the remaining space is never shown larger than it is: 1.99 GB gives "1.9 GB".
        /// </summary>
        public static string GetNotRoundedSizeSuffix(long maxBytes, long usedBytes)
        {
            var value = maxBytes - usedBytes;
            if (value < 0)
                return "-" + GetNotRoundedSizeSuffix(0, -value);
            if (value == 0)
                return "0.0 bytes";

            var (mag, adjustedSize) = Scale(value);
            var truncated = Math.Truncate(adjustedSize * 10) / 10;

            return string.Format("{0:n1} {1}", truncated, SizeSuffixes[mag]);
        }

        private static (int mag, decimal adjustedSize) Scale(long value)
        {
            // mag is 0 for bytes, 1 for KB, 2 for MB, ...
            var mag = 0;
            while (mag < SizeSuffixes.Length - 1 && value >> ((mag + 1) * 10) > 0)
                mag++;
            var adjustedSize = (decimal)value / (1L << (mag * 10));
            return (mag, adjustedSize);
        }
    }
}
