/*
 * Holds a user's ID, user name, names and email; FullName joins the first and last names with one
 * space each time it is read.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class UserNameInfo : IUserInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }

        public string FullName { get { return FirstName + " " + LastName; } }        
    }
}
