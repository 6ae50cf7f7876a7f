/*
 * Profile fields sent with UpdateUserEvent: first and last name, phone and email as strings, plus
 * a nullable Matched flag.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Mobile.Models.EventTracking.UpdateUser
{
    public class UpdateUserEventProperties : Core.Models.EventTracking.BaseEventProperties
    {
        [JsonProperty("first_name")]
        public string FirstName { get; set; }
        [JsonProperty("last_name")]
        public string LastName { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// Nullable, so a caller can leave the match state unset instead of reporting false.
        /// </summary>
        [JsonProperty("matched")]
        public bool? Matched { get; set; }
    }
    
    public class MobileUpdateUserEventProperties : UpdateUserEventProperties
    {
        /// <summary>
        /// Also stamps its own TimeStamp and the mobile source; UpdateUserEvent clears only the
        /// event-level timestamp, not this one.
        /// </summary>
        public MobileUpdateUserEventProperties()
        {
            TimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Source = Core.Models.EventTracking.BaseEventSources.Mobile;
        }
    }
}
