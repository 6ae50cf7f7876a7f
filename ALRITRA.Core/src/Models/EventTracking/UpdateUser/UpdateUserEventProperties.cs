/*
 * Profile fields to update: names, phone, email, and a nullable matched flag where null means not
 * given.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.UpdateUser
{
    public class UpdateUserEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "matched")]
        public bool? Matched { get; set; }
    }
}
