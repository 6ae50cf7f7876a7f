/*
 * Parses timestamp strings and converts nullable times to UTC.
 */
using System;
using System.Globalization;

namespace ALRITRA.Core.Models.Calling
{
  public class TwilioDateTime
  {
    public static DateTime Parse(string s)
    {
      // With RoundtripKind, a trailing "Z" gives Kind Utc and no zone gives Unspecified.
      return DateTime.Parse(s, null, DateTimeStyles.RoundtripKind);
    }

    public static DateTime? EnsureUtc(DateTime? dt)
    {
      if (!dt.HasValue)
        return dt;
      else
        return dt.Value.ToUniversalTime();
    }
  }
}
