/*
 * Queue entry for one recording: application, channel, device, user and client IDs as strings,
 * start and end timestamps, a RecordingItemStateEnum state and the time it was added.
 */
using System;

namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoRecordingQueueItem
    {
        public int Id { get; set; }

        public string ApplicationID { get; set; }
        public string ChannelID { get; set; }
        public string DeviceID { get; set; }
        public string UserID { get; set; }
        public string ClientID { get; set; }

        public DateTime StartTimestamp { get; set; }
        public DateTime EndTimestamp { get; set; }

        public RecordingItemStateEnum State { get; set; }
        public DateTime DateAdded { get; set; }
    }
}
