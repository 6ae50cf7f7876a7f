/*
 * Holds one case attachment as plain settable properties with no behavior. Alongside the stored
 * file fields it carries ReadableFileSize, OwnerName and ThreadSubject, which nothing in this
 * class fills, so whatever builds instances must set them.
 */
using System;
using System.Data.SqlClient;
using PrideTor.HelperClasses;



namespace PrideTor.SelmeVan
{
    public class TPCaseAttachment
    {

        #region Public Properties

        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }

        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public int FileSize { get; set; }
        public string ReadableFileSize { get; set; }
        public string MimeType { get; set; }
        public string BlobName { get; set; }
        public DateTime UploadDateTime { get; set; }
        public bool IsBlobDeleted { get; set; }
        public bool IsBlobArchived { get; set; }

        public string OwnerName { get; set; }
        public string ThreadSubject { get; set; }

        #endregion



    }
}
