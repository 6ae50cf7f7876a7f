namespace JaltaRix.Constants
{
    /// <summary>
    /// Side lengths of the avatar's inner grid per UserAvatarSize, as UserAvatarNew.xaml sets them.
    /// </summary>
    public static class UserAvatar
    {
        public const double SMALL_SIZE = 20;
        public const double MEDIUM_SIZE = 30;
        public const double LARGE_SIZE = 40;
    }
}
