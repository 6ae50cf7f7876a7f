/*
 * Signup step number, field and action, written as step, field and action.
 */
using Newtonsoft.Json;
using System;

namespace ALRITRA.Core.Models.EventTracking.Signup
{
    public class SignupEventProperties : BaseEventProperties
    {
        [JsonProperty(PropertyName = "step")]
        public int Step { get; set; }

        [JsonProperty(PropertyName = "field")]
        public string Field { get; set; }

        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }
    }
}
