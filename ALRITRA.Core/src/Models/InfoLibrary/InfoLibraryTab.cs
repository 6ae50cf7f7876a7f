namespace ALRITRA.Core.Models.InfoLibrary
{
    /// <summary>
    /// A tab grouping cards; ItemID 0 stands for "all cards".
    /// </summary>
    public class InfoLibraryTab
    {
        public int ItemID { get; set; }
        public string Name { get; set; }
    }
}
