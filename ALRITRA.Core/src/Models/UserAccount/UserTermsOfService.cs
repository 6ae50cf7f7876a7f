/*
 * Records a user's acceptance of a terms of service entry, with the time of acceptance and the IP
 * address.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class UserTermsOfService
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int TermsOfServiceID { get; set; }
        public DateTime AcceptedWhen { get; set; }
        public string IPAddress { get; set; }
    }
}
