namespace JaltaRix.Interfaces
{
    /// <summary>
    /// The login page passes the matched value here, and the page picks its UI from it.
    /// </summary>
    public interface IMatchInterruptPage
    {
        /// <summary>
        /// Sets the matched value for the MatchInterruptPage which will be used to show 
        /// the matched or unmatched UI.
        /// </summary>
        /// <param name="value">The matched value set from the LoginPage.</param>
        void SetMatched(bool value);
    }
}
