/*
 * Holds one administrative event log row: who acted, which action code, when, two target IDs and
 * the user's IP address.
 */
using System;

namespace ALRITRA.Core.Models.Logging
{
    public class AdminEventLog
    {
        /// <summary>
        /// Login is a shared action code value of 1 that can be stored in ActionID.
        /// </summary>
        public static readonly int Login = 1;

        public int ItemID { get; set; }

        public int UserID { get; set; }

        public int ActionID { get; set; }

        public DateTime EntryDate { get; set; }

        public int TargetAID { get; set; }

        public int TargetBID { get; set; }

        public string UserIP { get; set; }
    }
}
