using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.InfoLibrary
{
    /// <summary>
    /// A card of the info library with its fields. The null dates mean never updated or never
    /// viewed; IsSelected is the list's selection mark.
    /// </summary>
    public class InfoLibraryCard
    {
        public int ItemID { get; set; }
        public int TabID { get; set; }
        public int UserID { get; set; }
        public bool Shared { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
        public DateTimeOffset? UpdatedWhen { get; set; }
        public DateTimeOffset? ViewedWhen { get; set; }
        public List<InfoLibraryField> Fields { get; set; }
        public string TabName { get; set; }
        public bool IsSelected { get; set; }
    }
}
