/*
 * Holds one card field: its own ItemID, the CardID it points to, its text Content and an
 * InfoLibraryFieldType.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary
{
    public class InfoLibraryFieldDto
    {
        public int ItemID { get; set; }
        public int CardID { get; set; }
        public string Content { get; set; }
        public InfoLibraryFieldType Type { get; set; }
    }
}
