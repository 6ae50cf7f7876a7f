namespace ALRITRA.Core.Models.Admin
{
    /// <summary>
    /// A stored user token as found when a token is checked.
    /// </summary>
    public class TPUserToken
    {
        public int UserID { get; set; }
        public string Token { get; set; }
    }
}
