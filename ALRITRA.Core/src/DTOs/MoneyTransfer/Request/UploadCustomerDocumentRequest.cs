/*
 * Pairs a document type string with the UploadDocument it describes.
 */
using ALRITRA.Core.ThirdParty.Dwolla;


namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UploadCustomerDocumentRequest
    {
        public string DocumentType { get; set; }

        public UploadDocument Document { get; set; }
    }
}
