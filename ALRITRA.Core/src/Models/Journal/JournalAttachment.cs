/*
 * Describes a file attached to a journal entry: owner, entry, file name and extension, MIME type,
 * blob name, two upload times and size. The base class declares only private properties, so the
 * public properties of the same names in JournalAttachment are the only ones other code can read
 * or write.
 */
using System;

namespace ALRITRA.Core.Models.Journal
{

    public class IJournalAttachment
    {

        #region Private Members

        private Int32 ItemID { get; set; }
        private Int32 OwnerID { get; set; }
        private Int32 JournalEntryID { get; set; }
        private String FileName { get; set; }
        private String FileExtension { get; set; }
        private String MimeType { get; set; }
        private String BlobName { get; set; }
        private DateTime UploadDateTime { get; set; }
        private DateTime DisplayUploadDateTime { get; set; }
        private Int32 FileSize { get; set; }

        #endregion

    }

    public class JournalAttachment : IJournalAttachment
    {
        
        public Int32 ItemID { get; set; }
        public Int32 OwnerID { get; set; }
        public Int32 JournalEntryID { get; set; }
        public String FileName { get; set; }
        public String FileExtension { get; set; }
        public String MimeType { get; set; }
        public String BlobName { get; set; }
        /// <summary>
        /// UploadDateTime and DisplayUploadDateTime are separate settable values; nothing here
        /// derives one from the other.
        /// </summary>
        public DateTime UploadDateTime { get; set; }
        public DateTime DisplayUploadDateTime { get; set; }
        public Int32 FileSize { get; set; }

    }

}
