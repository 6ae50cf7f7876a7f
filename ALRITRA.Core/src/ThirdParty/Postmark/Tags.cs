/*
 * Postmark message tag names; EmailVerify is the tag for email verification messages.
 */
namespace ALRITRA.Core.ThirdParty.Postmark
{
    public static class Tags
    {
        public const string EmailVerify = "email-verify";
    }
}
