namespace ALRITRA.Core.Models.Logging
{
    /// <summary>
    /// Values start at 1, as AdminEventLog's ActionID code for a login.
    /// </summary>
    public enum EventLogActionID
    {
        Login = 1
    }
}
