using System;
using System.Xml.Serialization;

namespace JaltaRix
{
    /// <summary>
    /// Persisted queue entry; BlockBlobName and BlockBlobSasUri stay empty until a token has been
    /// fetched.
    /// </summary>
    public class TPTempVaultUpload
    {
        public string Guid { get; set; }
        public string FileName { get; set; }
        public string ParentItemID { get; set; }
        public string BlockBlobName { get; set; }
        public string BlockBlobSasUri { get; set; }
    }
}
