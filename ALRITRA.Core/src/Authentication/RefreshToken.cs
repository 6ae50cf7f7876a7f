namespace ALRITRA.Core.Authentication
{
    /// <summary>
    /// A long-lived token the app stores and sends back in the "refresh-token" header to get a new
    /// auth token without the password.
    /// </summary>
    public class RefreshToken
    {
        public string Token { get; set; }
    }
}
