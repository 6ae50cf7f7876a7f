namespace JaltaRix.XamarinCore.Classes.VideoCalling.Results
{
    /// <summary>
    /// Whether joining the call's room succeeded, and if not, why (JoinRoomLocalError).
    /// </summary>
    public class JoinRoomLocalResult
    {
        public bool Success { get; set; }

        public JoinRoomLocalError? Error { get; set; }
    }
}
