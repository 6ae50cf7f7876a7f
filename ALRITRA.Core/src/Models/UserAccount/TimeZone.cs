/*
 * Lookup row for a time zone, holding its identifier, display name and whether it is enabled.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class TimeZone
    {
        public int ItemID { get; set; }
        public string Identifier { get; set; }
        public string DisplayName { get; set; }
        public bool Enabled { get; set; }
    }
}
