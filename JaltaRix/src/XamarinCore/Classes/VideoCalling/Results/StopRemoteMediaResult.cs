namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// Whether stopping the call's remote media succeeded, and if not, why (StopRemoteMediaError).
    /// </summary>
    public class StopRemoteMediaResult
    {
        public bool Success { get; set; }

        public StopRemoteMediaError? Error { get; set; }
    }
}
