/*
 * Describes a recording webhook event: the base timestamp, origin and type, plus recording info
 * and session info. A session lists its recordings, and RecordingInfoDTO also holds a session
 * reference. Session data can therefore arrive in two places within one event.
 */
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.DTOs.VideoCalling.FMWebhookDTOs
{
    public class RecordingEventDTO : WebHookRequestBaseDTO
    {
        public RecordingInfoDTO RecordingInfo { get; set; }

        public RecordingSessionDTO RecordingSessionInfo { get; set; }
    }

    public class RecordingInfoDTO : RecordingDTO
    {
        public RecordingSessionDTO RecordingSession { get; set; }


    }

    public class RecordingSessionDTO
    {
        public Guid Id { get; set; }
        public DateTime StartEventTimestamp { get; set; }
        public DateTime StopEventTimestamp { get; set; }
        public string OrganizationId { get; set; }
        public string ApplicationId { get; set; }
        public string ChannelId { get; set; }
        public List<RecordingDTO> Recordings { get; set; }
    }
}
