/*
 * Adds two settable flags, IsNew and IsUpdated, to the inherited InfoLibraryCard data.
 */
using ALRITRA.Core.Models.InfoLibrary;

namespace JaltaRix.Pages.InfoLibrary.ViewModel
{
    public class InfoLibraryCardViewModel : InfoLibraryCard
    {
        public bool IsNew { get; set; }
        public bool IsUpdated { get; set; }
    }
}
