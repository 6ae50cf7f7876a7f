/*
 * Mux state of a call recording, with Failed set apart at -1.
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public enum VideoCallRecordingMuxStatus
    {
        Ready      = 0,
        Queued     = 1,
        Processing = 2,
        Complete   = 3,
        Failed     = -1,
    }
}
