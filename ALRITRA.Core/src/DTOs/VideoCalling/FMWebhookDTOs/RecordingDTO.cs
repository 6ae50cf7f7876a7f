using System;

namespace ALRITRA.Core.DTOs.VideoCalling.FMWebhookDTOs
{
    /// <summary>
    /// One recorded media file of a call participant as the recording webhook reports it: who
    /// (user, device, connection), when (start and stop) and where the file was stored.
    /// </summary>
    public class RecordingDTO
    {
        public Guid Id { get; set; }
        public string OrganizationId { get; set; }
        public string ApplicationId { get; set; }
        public string ChannelId { get; set; }
        public string UserId { get; set; }
        public string DeviceId { get; set; }
        public string ClientId { get; set; }
        public string ConnectionId { get; set; }
        public DateTime StartEventTimestamp { get; set; }
        public DateTime StopEventTimestamp { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
    }
}
