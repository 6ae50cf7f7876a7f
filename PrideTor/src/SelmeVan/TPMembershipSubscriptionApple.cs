/*
 * Records and looks up a user's Apple subscription purchases through the StoredProc helper rather
 * than Dapper calls. Insert runs against DBHelper.CMSConnectionString, while GetCurrentByUserID
 * reads over a connection from DBHelper.GetSqlConnection. GetCurrentByUserID maps its row through
 * FromDataReader.
 */
using Dapper;
using PrideTor.HelperClasses;
using System;
using System.Data.SqlClient;

namespace PrideTor.SelmeVan
{
    public class TPMembershipSubscriptionApple
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public string ProductID { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime PaidThroughDate { get; set; }
        public DateTime? UpdatedAt { get; set; }

        public static TPMembershipSubscriptionApple FromDataReader(SqlDataReader dr)
        {
            TPMembershipSubscriptionApple appleSubscription = new TPMembershipSubscriptionApple();
            appleSubscription.ItemID = (int)dr["ItemID"];
            appleSubscription.UserID = (int)dr["UserID"];
            appleSubscription.TransactionID = dr["TransactionID"].ToString();
            appleSubscription.ProductID = dr["ProductID"].ToString();
            appleSubscription.CreatedAt = (DateTime)dr["CreatedAt"];
            appleSubscription.PaidThroughDate = (DateTime)dr["PaidThroughDate"];
            // The as DateTime? conversion turns a DBNull UpdatedAt into null instead of throwing,
            // unlike the direct casts above.
            appleSubscription.UpdatedAt = dr["UpdatedAt"] as DateTime?;
            return appleSubscription;
        }
        
        public static int Insert(int userID, string transactionID, string productID, int addDays = 30)
        {
            StoredProc sp = new StoredProc("dbo.usp_TPMembershipSubscriptionApple_Insert");
            sp.AddParameter("@UserID", userID);
            sp.AddParameter("@TransactionID", transactionID);
            sp.AddParameter("@ProductID", productID);
            sp.AddParameter("@AddDays", addDays);
            return Convert.ToInt32(sp.ExecuteScalar(DBHelper.CMSConnectionString));
        }

        /// <summary>
        /// Returns null when no row comes back, unlike the blank instances the journal classes
        /// return. Only the first row is read.
        /// </summary>
        public static TPMembershipSubscriptionApple GetCurrentByUserID(int nUserID)
        {
            TPMembershipSubscriptionApple subscription = null;
            StoredProc sp = new StoredProc("dbo.usp_TPMembershipSubscriptionApple");
            sp.AddParameter("@UserID", nUserID);
            using (SqlConnection conn = DBHelper.GetSqlConnection())
            {
                using (SqlDataReader dr = sp.ExecuteReader(conn))
                {
                    if (dr.Read())
                    {
                        subscription = FromDataReader(dr);
                    }
                }
            }
            return subscription;
        }
    }
}
