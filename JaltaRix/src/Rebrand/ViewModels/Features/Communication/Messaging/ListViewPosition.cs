namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    /// <summary>
    /// The same enum also exists in JaltaRix.ViewModels.Communication.Messaging; the two are
    /// separate types and do not convert to each other.
    /// </summary>
    public enum ListViewPosition
    {
        Left,
        Right,
    }
}
