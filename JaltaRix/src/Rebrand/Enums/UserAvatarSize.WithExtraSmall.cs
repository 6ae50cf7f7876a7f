/*
 * Four sizes numbered by order: Large = 0 to ExtraSmall = 3.
 */
namespace JaltaRix.Rebrand.Enums
{
    public enum UserAvatarSize
    {
        Large,
        Medium,
        Small,
        ExtraSmall
    }
}
