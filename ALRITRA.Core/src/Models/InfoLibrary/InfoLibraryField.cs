namespace ALRITRA.Core.Models.InfoLibrary
{
    /// <summary>
    /// One field of a card; Content is text whatever the Type says.
    /// </summary>
    public class InfoLibraryField
    {
        public int ItemID { get; set; }
        public int CardID { get; set; }
        public string Content { get; set; }
        public InfoLibraryFieldType Type { get; set; }
    }
}
