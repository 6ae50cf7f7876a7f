namespace ALRITRA.Core.Models.Logging
{
    /// <summary>
    /// Change keeps the old hash; Reset has none.
    /// </summary>
    public enum PasswordChangeType
    {
        Change,
        Reset
    }
}
