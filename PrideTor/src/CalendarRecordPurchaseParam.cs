/*
 * Input for buying a calendar record: the user ID, the card number, the expiry month and year as
 * strings, and the CVV.
 */
using PrideTor.SelmeVan;
using System.Data.SqlClient;
using Dapper;

namespace PrideTor
{
    public class CalendarRecordPurchaseParam
    {
        public int UserID { get; set; }
        public string CardNumber { get; set; }

        public string ExpMonth { get; set; }
        public string ExpYear { get; set; }

        public string CvvCode { get; set; }
    }
}
