/*
 * Action values for signup events, grouped by blank lines into form, MFA, match ID, email, invite
 * and account-deletion steps. Values are lowercase snake_case.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.EventTracking.Signup
{
    public static class SignupEventAction
    {
        public static string FieldCompleted = "field_completed";
        public static string VerifyEmail = "verify_email";
        public static string AgreeAndContinue = "agree_and_continue";

        public static string SkipMfa = "skip_mfa";
        public static string SendMfa = "send_mfa";
        public static string VerifyMfa = "verify_mfa";

        public static string SkipMatchID = "skip_matchid";
        public static string UseMatchID = "use_matchid";
        public static string VerifyMatchID = "verify_matchid";

        public static string SkipEmail = "skip_email";
        public static string UseEmail = "use_email";
        public static string QuickmatchEmail = "quickmatch_email";

        public static string StepThreeSignout = "step_three_signout";

        public static string SetMatchInfo = "set_match_info";
        public static string EmailInvite = "email_invite";
        public static string TextInvite = "text_invite";
        public static string CopyMatchID = "copy_matchid";

        public static string StepFourSignout = "step_four_signout";

        public static string DeletedAccount = "deleted_account";
        /// <summary>
        /// The value is "deleted_account_attempt", not the member name's wording; reports see the
        /// value.
        /// </summary>
        public static string DeleteAccountAttempt = "deleted_account_attempt";
    }
}
