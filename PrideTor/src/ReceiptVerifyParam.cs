/*
 * Receipt verification input: the TPUsername, a transaction ID and the receipt data to check.
 */
using System.Data.SqlClient;
using PrideTor.HelperClasses;
using PrideTor.SelmeVan;
using Dapper;

namespace PrideTor
{
    public class ReceiptVerifyParam
    {
        public string TPUsername { get; set; }
        public string TransactionID { get; set; }
        public string ReceiptData { get; set; }
    }
}
