using Newtonsoft.Json;

namespace ALRITRA.Core.ThirdParty.RevenueCat.Results
{
    /// <summary>
    /// Body of the private test login: the session token it hands out.
    /// </summary>
    public class InternalLoginResult
    {
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
