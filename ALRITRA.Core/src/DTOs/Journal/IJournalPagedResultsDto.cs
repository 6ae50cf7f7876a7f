namespace ALRITRA.Core.DTOs.Journal
{
    /// <summary>
    /// One page of journal entries; Count may be the total across pages.
    /// </summary>
    public interface IJournalPagedResultsDto
    {
        int Count { get; set; }
    }
}
