namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    /// <summary>
    /// DESC is newest first and ASC oldest first, as the screens label them.
    /// </summary>
    public enum SortCardsBy
    {
        None = 0,
        NewestToOldest = 1,
        OldestToNewest = 2,
        TitleAsc = 3,
        TitleDesc = 4,
        Date = 5,
        ByName = 6,
        ByUpdatedWhen = 7,
        DESC = NewestToOldest,
        ASC = OldestToNewest
    }
}
