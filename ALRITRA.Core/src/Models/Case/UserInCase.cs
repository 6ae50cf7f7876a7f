/*
 * Holds the basic identity and creation time of one user in a case.
 */
using System;

namespace ALRITRA.Core.Models.Case
{
    public class UserInCase
    {
        public int UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public DateTime UserCreated { get; set; }
    }
}
