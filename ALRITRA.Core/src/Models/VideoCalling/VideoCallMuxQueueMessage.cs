/*
 * Queue message whose only payload is a call channel string.
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoCallMuxQueueMessage
    {
        public string Channel { get; set; }
    }
}
