namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// A result carrying a payload.
    /// </summary>
    public interface IValueResult<TValue>
    {
        TValue Value { get; set; }
    }
}
