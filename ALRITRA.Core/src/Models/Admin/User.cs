namespace ALRITRA.Core.Models.Admin
{
    /// <summary>
    /// The user a checked token belongs to.
    /// </summary>
    public class User
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
}
