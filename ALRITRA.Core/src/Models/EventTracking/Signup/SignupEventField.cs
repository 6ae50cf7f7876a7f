/*
 * Field names for signup events, sent in the field property alongside a step and action. They
 * cover the user's own details, the MFA phone, the match ID, coparent and child details, and later
 * edits.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Signup
{
    public static class SignupEventField
    {
        public static string Email = "email";
        public static string FirstName = "first_name";
        public static string LastName = "last_name";
        public static string Password = "password";
        public static string VerifyPassword = "verify_password";
        public static string Timezone = "timezone";
        public static string AgreeBox = "agree_box";

        public static string MfaPhonenumber = "mfa_phonenumber";

        public static string MatchID = "matchid";

        public static string CoparentEmail = "coparent_email";
        public static string CoparentFirstName = "coparent_first_name";
        public static string CoparentLastName = "coparent_last_name";
        public static string ChildFirstName = "child_first_name";
        public static string ChildDob = "child_dob";

        /// <summary>
        /// The update_ values name edits to fields entered earlier, kept apart from the first entry
        /// of the same field.
        /// </summary>
        public static string UpdateFirstName = "update_first_name";
        public static string UpdateLastName = "update_last_name";
        public static string UpdateCoparentFirstName = "update_coparent_first_name";
        public static string UpdateCoparentLastName = "update_coparent_last_name";
        public static string UpdateChildFirstName = "update_child_first_name";
        public static string UpdateChildDob = "update_child_dob";
    }
}
