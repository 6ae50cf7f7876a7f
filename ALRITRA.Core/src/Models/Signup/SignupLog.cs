/*
 * Holds a signup's names, emails, child name and birthday with its creation time; the class
 * carries the Obsolete attribute, so code that refers to it gets a warning.
 */
using System;

namespace ALRITRA.Core.Models.Signup
{
    [Obsolete]
    public class SignupLog
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string OtherParentsName { get; set; }
        public string OtherParentsEmail { get; set; }
        public string ChildName { get; set; }
        public DateTime ChildBirthday { get; set; }
        public DateTime Created { get; set; }
    }
}
