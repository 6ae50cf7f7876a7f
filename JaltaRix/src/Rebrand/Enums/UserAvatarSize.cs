/*
 * Size choices for the avatar control, each mapped there to a width and height.
 */
namespace JaltaRix.Rebrand.Enums
{
    public enum UserAvatarSize
    {
        Small,
        Medium,
        Large,
    }
}
