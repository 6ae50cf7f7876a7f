/*
 * Carries the transcript ID and status from a transcription webhook, and a queue message that adds
 * metadata and a phone-call flag.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.AssemblyAi
{
  public class TranscriptWebhook
  {
    public string? transcript_id { get; set; }
    public string? status { get; set; }
  }

  public class TranscriptWebhookQueueMessage
  {
    public string? transcript_id { get; set; }
    public string? status { get; set; }
    public string? metadata { get; set; }
    public bool IsTwilioVoicePhoneCall { get; set; }
  }
}
