/*
 * Describes one app release for an operating system: its version, build code, API version and an
 * optional expiry moment.
 */
using System;

namespace ALRITRA.Core.Models.AppVersion
{
  public class AppVersion
  {
    public int ItemID { get; set; }
    public string? OperatingSystem { get; set; }
    public string? Version { get; set; }
    public string? BuildCode { get; set; }
    public int ApiVersion { get; set; }

    public DateTimeOffset? ExpiresWhen { get; set; }
  }
}
