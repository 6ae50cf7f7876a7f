/*
 * Processing state of a recording item; Error is -1, the others run 0 to 2.
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public enum RecordingItemStateEnum
    {
        Error = -1,
        AwaitingProcessing = 0,
        Processing = 1,
        Processed = 2
    }
}
