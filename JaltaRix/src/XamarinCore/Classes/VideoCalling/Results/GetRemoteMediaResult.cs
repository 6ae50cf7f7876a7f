namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// Whether the remote participant's media was found and taken, and if not, why (GetRemoteMediaError).
    /// </summary>
    public class GetRemoteMediaResult
    {
        public bool Success { get; set; }
        public GetRemoteMediaError? ErrorCode { get; set; }
    }
}
