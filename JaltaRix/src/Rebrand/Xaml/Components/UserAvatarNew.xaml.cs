/*
 * Avatar control that exposes its state as bindable properties: initials, urgency, an unread
 * marker, whether it shows the current user, and a size. Only the size has a change handler here.
 * It resizes the element named InnerLayout, while the other values are only stored and read back
 * through their wrappers.
 */
using JaltaRix.Rebrand.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaltaRix.Rebrand.Xaml.Components
{
    public partial class UserAvatarNew : ContentView
    {
        public static readonly BindableProperty InitialsProperty = BindableProperty.Create(nameof(Initials), typeof(string), typeof(UserAvatarNew), null);
        public static readonly BindableProperty IsUrgentProperty = BindableProperty.Create(nameof(IsUrgent), typeof(bool), typeof(UserAvatarNew), false);
        public static readonly BindableProperty ShowUnreadProperty = BindableProperty.Create(nameof(ShowUnread), typeof(bool), typeof(UserAvatarNew), false);
        public static readonly BindableProperty IsCurrentUserProperty = BindableProperty.Create(nameof(IsCurrentUser), typeof(bool), typeof(UserAvatarNew), false);
        /// <summary>
        /// The default Small does not run the handler, because the changed callback fires only when
        /// a new value differs from the current one. Setting Small on a new instance therefore
        /// leaves InnerLayout at whatever size it already had.
        /// </summary>
        public static readonly BindableProperty AvatarSizeProperty = BindableProperty.Create(nameof(AvatarSize), typeof(UserAvatarSize), typeof(UserAvatarNew), UserAvatarSize.Small, propertyChanged: OnAvatarSizeChanged);

        public UserAvatarNew()
        {
            // Builds the markup tree that the size handler searches for InnerLayout, so sizes set
            // after construction can take effect.
            InitializeComponent();
        }

        public bool IsCurrentUser
        {
            get { return (bool)GetValue(IsCurrentUserProperty); }
            set { SetValue(IsCurrentUserProperty, value); }
        }
        public string Initials
        {
            get { return (string)GetValue(InitialsProperty); }
            set { SetValue(InitialsProperty, value); }
        }
        public bool IsUrgent
        {
            get { return (bool)GetValue(IsUrgentProperty); }
            set { SetValue(IsUrgentProperty, value); }
        }
        public bool ShowUnread
        {
            get { return (bool)GetValue(ShowUnreadProperty); }
            set
            {
                SetValue(ShowUnreadProperty, value);       
            }
        }

        public UserAvatarSize AvatarSize
        {
            get { return (UserAvatarSize)GetValue(AvatarSizeProperty); }
            set { SetValue(AvatarSizeProperty, value); }
        }

        private static void OnAvatarSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Nothing happens if no element named InnerLayout is found or if it is not a Grid.
            if (bindable is UserAvatarNew userAvatar && userAvatar.FindByName("InnerLayout") is Grid grid)
            {
                // Height and width receive the same constant, so the layout stays square. An enum
                // value outside the three names, such as a cast integer, keeps the current
                // request.
                grid.HeightRequest = ((UserAvatarSize)newValue) switch
                {
                    UserAvatarSize.Small => Constants.UserAvatar.SMALL_SIZE,
                    UserAvatarSize.Medium => Constants.UserAvatar.MEDIUM_SIZE,
                    UserAvatarSize.Large => Constants.UserAvatar.LARGE_SIZE,
                    _ => grid.HeightRequest
                };
                grid.WidthRequest = ((UserAvatarSize)newValue) switch
                {
                    UserAvatarSize.Small => Constants.UserAvatar.SMALL_SIZE,
                    UserAvatarSize.Medium => Constants.UserAvatar.MEDIUM_SIZE,
                    UserAvatarSize.Large => Constants.UserAvatar.LARGE_SIZE,
                    _ => grid.WidthRequest,
                };
            }
        }
    }
}
