namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    /// <summary>
    /// New value for the user's video call setting.
    /// </summary>
    public class SetAllowsVideoCallsRequest
    {
        public bool AllowsVideoCalls { get; set; }
    }
}
