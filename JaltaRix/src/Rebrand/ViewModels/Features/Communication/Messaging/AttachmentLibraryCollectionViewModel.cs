/*
 * One attachment row made of plain auto-properties with no change notification, so a bound view
 * sees their values as they stood when the row was bound.
 */
namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    public class AttachmentLibraryCollectionViewModel : BaseViewModel
    {
        public string FileName { get; set; }

        public string ThreadSubject { get; set; }

        public string Information { get; set; }

        public string UserInitials { get; set; }

        public bool IsCurrentUser { get; set; }

        public int ItemID { get; set; }

        public int ThreadID { get; set; }
        public bool IsBlobDeleted { get; set; }
    }
}
