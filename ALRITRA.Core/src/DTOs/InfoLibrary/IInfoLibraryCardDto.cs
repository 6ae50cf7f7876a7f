using System;

namespace ALRITRA.Core.DTOs.InfoLibrary
{
    /// <summary>
    /// What the full and the short (unviewed) card forms share.
    /// </summary>
    public interface IInfoLibraryCardDto
    {
        int ItemID { get; set; }
        int TabID { get; set; }
        int UserID { get; set; }
        bool Shared { get; set; }
        string Title { get; set; }
        DateTimeOffset CreatedWhen { get; set; }
        DateTimeOffset? UpdatedWhen { get; set; }
        DateTimeOffset? ViewedWhen { get; set; }
        string TabName { get; set; }
    }
}
