/*
 * Verifies App Store receipts by posting them to a verifyReceipt endpoint, and parses dates from
 * the reply. GetiTunesVerifiedReceipt sends the receipt to the production URL first. When
 * NeedSandboxVerification finds status 21007 in that completed reply, it sends the same receipt to
 * the sandbox URL and returns that reply instead. ReceiptVerificationResult is the shape the reply
 * JSON is read into. GetLatestReceipt reads a user's stored receipt from the database through
 * Dapper.
 */
using ALRITRA.Core.ThirdParty.Apple;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;

namespace PrideTor.HelperClasses
{
    public class ReceiptVerificationResult
    {
        /// <summary>
        /// Nullable, so a reply with no status key leaves it null, and NeedSandboxVerification then
        /// does not retry.
        /// </summary>
        public int? status { get; set; }

        public string environment { get; set; }
        public AppleWebhookV1UnifiedReceipt receipt { get; set; }
        public string exception { get; set; }
    };

    public class iTunesHelper
    {
        public static IRestResponse GetiTunesVerifiedReceipt(string iTunesSandboxUrl, string iTunesProductionUrl, string iTunesSharedSecret, string receiptData, bool exclude = false)
        {
            var response = GetiTunesResponse(iTunesProductionUrl, receiptData, iTunesSharedSecret, exclude);

            if (NeedSandboxVerification(response))
            {
                response = GetiTunesResponse(iTunesSandboxUrl, receiptData, iTunesSharedSecret, exclude);
            }
            return response;
        }

        public static IRestResponse GetiTunesResponse(string sBaseUrl, string sReceiptData, string sSharedSecret, bool sExcludeOldTransactions = false)
        {
            // The exclude-old-transactions key is sent only when the flag is true; otherwise the
            // body carries just the receipt and the shared secret.
            var requestObject = (!sExcludeOldTransactions) ? new Dictionary<string, string> {
                { "receipt-data", sReceiptData },
                { "password", sSharedSecret}
            }
            : new Dictionary<string, string> {
                { "receipt-data", sReceiptData },
                { "password", sSharedSecret},
                { "exclude-old-transactions", "true"}
            };

            var client = new RestClient(sBaseUrl);
            RestRequest request = new RestRequest("verifyReceipt", Method.POST)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddJsonBody(requestObject);
            // RestSharp reads this in milliseconds, so each request waits up to 25 seconds.
            request.Timeout = 25000;

            return client.ExecuteAsPost(request, "POST");
        }

        public static bool NeedSandboxVerification(IRestResponse r)
        {
            // A failed or timed-out request returns false, so the production response is kept.
            if (r.ResponseStatus == ResponseStatus.Completed)
            {
                var receiptVerificationResult = JsonConvert.DeserializeObject<ReceiptVerificationResult>(r.Content);
                if (receiptVerificationResult.status.HasValue)
                {
                    return receiptVerificationResult.status.Value == 21007;
                }
            }

            return false;
        }

        /// <summary>
        /// For values like "expires_date": "2015-09-12 13:10:32 Etc/GMT", which is what iTunes returns
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime? ParseAppleDateTime(string value)
        {
            // Null or empty input yields null instead of a parse error.
            if (String.IsNullOrEmpty(value)) return null;
                    
            // Only the exact " Etc/GMT" suffix is removed before DateTime.Parse; input it cannot
            // parse throws FormatException.
            var parsedDate = DateTime.Parse(value.Replace(" Etc/GMT", ""));
            // SpecifyKind only marks the parsed clock time as UTC; it does not shift it by any
            // offset.
            var specifiedDate =  DateTime.SpecifyKind(parsedDate, DateTimeKind.Utc);
            return specifiedDate;
        }

        public static string GetLatestReceipt(int nUserID)
        {
            string sResult = "";
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                var sp = "dbo.usp_TPiTunesReceiptLog_GetLatestReceipt";
                var dp = new { UserID = nUserID };
                using (IDataReader dr = conn.ExecuteReader(sp, dp, null, null, CommandType.StoredProcedure))
                {
                    // Only the first row is read; with no row the result stays an empty string.
                    if (dr.Read())
                        sResult = dr["ReceiptData"].ToString();
                }
            }

            return sResult;
        }
    }

}
