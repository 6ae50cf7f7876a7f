namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// Whether starting the call's local media succeeded, and if not, why (StartMediaError).
    /// </summary>
    public class StartMediaResult
    {
        public bool Success { get; set; }

        public StartMediaError? Error { get; set; }
    }
}
