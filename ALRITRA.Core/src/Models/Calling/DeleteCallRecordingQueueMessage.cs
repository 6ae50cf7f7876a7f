/*
 * Queue message that names, by SID, the recording to delete.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  public class DeleteCallRecordingQueueMessage
  {
    public string? RecordingSid { get; set; }
  }
}
