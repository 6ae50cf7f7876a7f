namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    /// <summary>
    /// None, NoFilter and All all mean no filter.
    /// </summary>
    public enum FilterCardsBy
    {
        None = 0,
        Shared = 1,
        Private = 2,
        MyCards = 3,
        CoparentsCards = 4,
        NoFilter = None,
        All = None
    }
}
