namespace ALRITRA.Core.Models.Calling
{
    /// <summary>
    /// A call as seen by the viewing user: placed by the coparent (Incoming) or by the user
    /// (Outgoing). The call history prints the name as the call's status text.
    /// </summary>
    public enum CallDirection
    {
        Incoming,
        Outgoing
    }
}
