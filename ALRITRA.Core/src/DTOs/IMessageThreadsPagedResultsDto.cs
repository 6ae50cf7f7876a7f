namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// One page of a paged list; Count may be the total across pages.
    /// </summary>
    public interface IMessageThreadsPagedResultsDto
    {
        int Count { get; set; }
    }
}
