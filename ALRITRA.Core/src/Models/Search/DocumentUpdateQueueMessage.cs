using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Search
{
    public class ConversationViewDates
    {
        // this will be removed when the DatePickerEnabled API uses only NewLastViewVersino
        [System.Obsolete]
        public System.DateTimeOffset? OldLastViewDate { get; set; }
        // this will be renamed to LastViewDate when OldLastViewDate is removed
        public System.DateTimeOffset NewLastViewDate { get; set; }

    }

    /// <summary>
    /// Data is an opaque string whose meaning depends on Type.
    /// </summary>
    public class DocumentUpdateQueueMessage
    {
        public DocumentUpdateType Type { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public int ItemID { get; set; }
        public string Data { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public DocumentUpdateQueueMessage() { }

        public DocumentUpdateQueueMessage(DocumentUpdateType type, int userID, int caseID, int itemID, string data)
        {
            Type = type;
            UserID = userID;
            CaseID = caseID;
            ItemID = itemID;
            Data = data;
        }
    }

}
