/*
 * Holds a Twilio recording status callback: account, call and recording SIDs, status, duration,
 * channel count and URL. The numbers are kept as strings.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  public class TwilioProxyRecordingCallback
  {
    public int ItemID { get; set; }

    public string? AccountSid { get; set; }
    public string? CallSid { get; set; }
    public string? RecordingSid { get; set; }
    public string? RecordingStatus { get; set; }
    public string? RecordingDuration { get; set; }
    public string? RecordingChannels { get; set; }
    public string? RecordingUrl { get; set; }
  }
}
