/*
 * Two JSON payload shapes for the tracking service: an event with type, customer IDs, timestamp
 * and string properties, and a user update with customer IDs, properties and update timestamp.
 * Both dictionaries start empty, so callers fill them only through the helper methods or direct
 * adds. The helpers that set IDs clear CustomerIds first, so each call replaces any earlier
 * identity. The helpers that add "source" use Dictionary.Add, which throws if "source" is already
 * present.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.EventTracking
{
    public class BaseEventDTO
    {
        [JsonProperty(PropertyName = "event_type")]
        public string EventType { get; set; }

        [JsonProperty(PropertyName = "customer_ids")]
        public Dictionary<string, string> CustomerIds { get; set; } = new Dictionary<string, string>();

        [JsonProperty(PropertyName = "timestamp")]
        public long? TimeStamp { get; set; }

        [JsonProperty(PropertyName = "properties")]
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        [JsonProperty(PropertyName = "update_timestamp")]
        public long? UpdateTimeStamp { get; set; }

        /// <summary>
        /// Replaces all customer IDs with the single dranevel_id entry, so an email or cookie set
        /// earlier is dropped.
        /// </summary>
        public void AddUserID(string userID)
        {
            CustomerIds.Clear();
            CustomerIds.Add("dranevel_id", userID);
        }
        public void AddUserTimeStamp()
        {
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Throws ArgumentException if "source" was already added, for example by AddProperties, so
        /// use only one of the two.
        /// </summary>
        public void AddSource(string appId)
        {
            Properties.Add("source", appId);
        }

        /// <summary>
        /// Combines the three helpers above in one call: dranevel_id becomes the sole ID, the
        /// timestamp is now in Unix seconds, and source is appId.
        /// </summary>
        public void AddProperties(string userID, string appId)
        {
            CustomerIds.Clear();
            CustomerIds.Add("dranevel_id", userID);
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Properties.Add("source", appId);
        }
        /// <summary>
        /// Identifies the customer by email and cookie instead of dranevel_id. The source written
        /// here is the fixed string "website", not the appId argument.
        /// </summary>
        public void AddEmailAndCookieProperties(string email, string cookie, string appId)
        {
            CustomerIds.Clear();
            CustomerIds.Add("email_id", email);
            CustomerIds.Add("cookie", cookie);
            TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Properties.Add("source", "website");
        }
    }

    /// <summary>
    /// Update payload with no event type or event timestamp, only update_timestamp.
    /// </summary>
    public class BaseUserUpdateDTO
    {
        [JsonProperty(PropertyName = "customer_ids")]
        public Dictionary<string, string> CustomerIds { get; set; } = new Dictionary<string, string>();

        [JsonProperty(PropertyName = "properties")]
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        [JsonProperty(PropertyName = "update_timestamp")]
        public long? UpdateTimeStamp { get; set; }

        /// <summary>
        /// Replaces the IDs with email and cookie and stamps update_timestamp with the current Unix
        /// seconds. Properties are left untouched.
        /// </summary>
        public void AddEmailAndCookieProperties(string email, string cookie, string appId)
        {
            CustomerIds.Clear();
            CustomerIds.Add("email_id", email);
            CustomerIds.Add("cookie", cookie);
            UpdateTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
