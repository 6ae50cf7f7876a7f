/*
 * Checks the SqlParameter objects DBHelper builds for table-valued inputs. These are structured
 * parameters typed as a named table type, holding a DataTable with one column. Both long and
 * string lists are covered, together with the CSV and empty inputs of the long list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrideTor.HelperClasses;
using Xunit;

namespace JaltaRix.Tests.PrideTor
{
    // No SQL Server here: these check the commands and parameters DBHelper hands to one.
    public class DBHelperTests
    {
        /// <summary>
        /// Reads the ItemID column back as longs, in row order, so tests compare it to the input.
        /// </summary>
        static long[] Rows(SqlParameter p) =>
            ((DataTable)p.Value).Rows.Cast<DataRow>().Select(r => (long)r["ItemID"]).ToArray();

        [Fact]
        public void BigIntListParameter_IsStructuredBigIntListTable_ACsvIsSplit_EmptyGivesEmptyTable_BlankPieceThrows()
        {
            // Duplicates and order are kept: {3, 1, 3} gives three rows in that order.
            var p = DBHelper.GetBigIntListParameter("@IDs", new long[] { 3, 1, 3 });

            Assert.Equal(SqlDbType.Structured, p.SqlDbType);
            Assert.Equal("dbo.BigIntList", p.TypeName);
            var dt = (DataTable)p.Value;
            Assert.Equal("ItemID", dt.Columns.Cast<DataColumn>().Single().ColumnName);
            Assert.Equal(typeof(long), dt.Columns[0].DataType);
            Assert.Equal(new long[] { 3, 1, 3 }, Rows(p));

            // A CSV with a space after the comma still parses to {1, 2}.
            Assert.Equal(new long[] { 1, 2 }, Rows(DBHelper.GetBigIntListParameter("@IDs", "1, 2")));
            // With no values, the parameter holds an empty table.
            Assert.Empty(Rows(DBHelper.GetBigIntListParameter("@IDs")));
            // A trailing comma leaves a blank last piece, which throws instead of being skipped.
            Assert.Throws<FormatException>(() => DBHelper.BuildBigIntTable("1,2,"));
        }

        [Fact]
        public void StringListParameter_IsStructuredStringList_NullItemBecomesDBNull()
        {
            var p = DBHelper.GetStringListParameter("@Names", new List<string> { "a", null });

            Assert.Equal(SqlDbType.Structured, p.SqlDbType);
            Assert.Equal("dbo.StringList", p.TypeName);
            var dt = (DataTable)p.Value;
            Assert.Equal("Item", dt.Columns[0].ColumnName);
            Assert.Equal("a", dt.Rows[0]["Item"]);
            // A null item is stored as DBNull.Value, not as a null reference.
            Assert.Equal(DBNull.Value, dt.Rows[1]["Item"]);
        }
    }
}
