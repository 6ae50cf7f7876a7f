using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using PrideTor.HelperClasses;
using Xunit;

namespace JaltaRix.Tests.PrideTor
{
    public class StoredProcTests
    {
        static SqlCommand Command(StoredProc sp) =>
            (SqlCommand)typeof(StoredProc).GetField("_cmd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sp);

        [Fact]
        public void BuildsStoredProcedureCommandWithTypedParameters()
        {
            var sp = new StoredProc("dbo.usp_TPMembershipSubscriptionApple_Insert");
            sp.AddParameter("@UserID", 42);
            sp.AddParameter("@ProductID", "com.dranevel.subscription.tier1");
            sp.AddParameter("@PaidThrough", new DateTime(2025, 1, 2));

            var cmd = Command(sp);
            Assert.Equal(CommandType.StoredProcedure, cmd.CommandType);
            Assert.Equal("dbo.usp_TPMembershipSubscriptionApple_Insert", cmd.CommandText);
            Assert.Same(cmd.Parameters, sp.Parameters);
            Assert.Equal(3, cmd.Parameters.Count);
            Assert.Equal((SqlDbType.Int, (object)42), (cmd.Parameters["@UserID"].SqlDbType, cmd.Parameters["@UserID"].Value));
            Assert.Equal(SqlDbType.NVarChar, cmd.Parameters["@ProductID"].SqlDbType);
            Assert.Equal(SqlDbType.DateTime, cmd.Parameters["@PaidThrough"].SqlDbType);
        }

        [Fact]
        public void ExecuteNonQueryOnGivenConnection_BindsItAndNeedsItOpen()
        {
            var sp = new StoredProc("dbo.usp_Test");
            using (var conn = new SqlConnection("Data Source=127.0.0.1;Initial Catalog=test"))
            {
                Assert.Throws<InvalidOperationException>(() => sp.ExecuteNonQuery(conn));
                Assert.Same(conn, Command(sp).Connection);
            }
        }
    }
}
