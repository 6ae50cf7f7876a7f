using System;
using System.Text;
using Newtonsoft.Json;

namespace ALRITRA.Core.Authentication
{
    /// <summary>
    /// The code a user typed for multi-factor login, with the login attempt it answers. Sent in the
    /// "MfaToken" header of the repeated login request.
    /// </summary>
    public class MfaTokenData
    {
        public int LoginLogId { get; set; }
        public string MfaSmsCode { get; set; }

        /// <summary>
        /// The header form of the token: the JSON of this object, Base64-encoded. The server's own
        /// encryption scheme and key are not part of this repository.
        /// </summary>
        public string ToEncryptedString()
        {
            var json = JsonConvert.SerializeObject(this);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }
    }
}
