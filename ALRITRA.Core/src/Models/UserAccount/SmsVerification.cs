/*
 * Tracks one SMS phone verification for a user and client: the code, the try count, the creation
 * and attempt times, and details of the device and network it came from.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class SmsVerification
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public Guid ClientIdentifier { get; set; }
        public string UserMobilePhone { get; set; }
        public string Code { get; set; }
        public int TryCount { get; set; }
        public DateTimeOffset LastTryWhen { get; set; }
        /// <summary>
        /// VerifiedWhen is not nullable, so a row that was never verified holds
        /// default(DateTimeOffset) instead of null.
        /// </summary>
        public DateTimeOffset VerifiedWhen { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }

        // Device Information
        public string DeviceName { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceOSVersion { get; set; }
        public string UserAgent { get; set; }
        public string IPAddress { get; set; }
    }
}
