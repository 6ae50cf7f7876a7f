namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// Whether stopping the call's local media succeeded, and if not, why (StopMediaError).
    /// </summary>
    public class StopMediaResult
    {
        public bool Success { get; set; }

        public StopMediaError? Error { get; set; }
    }
}
