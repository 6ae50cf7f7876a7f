/*
 * A Xamarin.Forms avatar view that exposes bindable properties for size, whether it shows the
 * current user, and first and last name, and derives uppercase initials once after construction.
 * The constructor queues SetAvatarInitials on the main thread, so it runs after the constructor
 * returns, giving callers a chance to set the name properties first. No property-changed callbacks
 * are registered, so later changes to FirstName or LastName do not recompute Initials. Errors
 * during derivation are reported through RaygunHelper rather than thrown.
 */
using FFImageLoading;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAvatarNew : ContentView
    {
        #region properties
        /// <summary>
        /// Defaults to Large when no size is set.
        /// </summary>
        public static readonly BindableProperty AvatarSizeProperty = BindableProperty.Create(propertyName: "AvatarSize", returnType: typeof(Enums.UserAvatarSize), declaringType: typeof(UserAvatarNew), defaultValue: Enums.UserAvatarSize.Large, defaultBindingMode: BindingMode.TwoWay);
        public Enums.UserAvatarSize AvatarSize
        {
            get { return (Enums.UserAvatarSize)GetValue(AvatarSizeProperty); }
            set { SetValue(AvatarSizeProperty, value); }
        }

        public static readonly BindableProperty IsCurrentUserProperty = BindableProperty.Create(propertyName: "IsCurrentUser", returnType: typeof(bool), declaringType: typeof(UserAvatarNew), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);
        public bool IsCurrentUser
        {
            get { return (bool)GetValue(IsCurrentUserProperty); }
            set { SetValue(IsCurrentUserProperty, value); }
        }

        public static readonly BindableProperty FirstNameProperty = BindableProperty.Create(propertyName: "FirstName", returnType: typeof(string), declaringType: typeof(UserAvatarNew), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public string FirstName
        {
            get { return (string)GetValue(FirstNameProperty); }
            set { SetValue(FirstNameProperty, value); }
        }

        public static readonly BindableProperty LastNameProperty = BindableProperty.Create(propertyName: "LastName", returnType: typeof(string), declaringType: typeof(UserAvatarNew), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public string LastName
        {
            get { return (string)GetValue(LastNameProperty); }
            set { SetValue(LastNameProperty, value); }
        }

        /// <summary>
        /// Two-way binding lets initials written by SetAvatarInitials flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty InitialsProperty = BindableProperty.Create(propertyName: "Initials", returnType: typeof(string), declaringType: typeof(UserAvatarNew), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);
        public string Initials
        {
            get { return (string)GetValue(InitialsProperty); }
            set { SetValue(InitialsProperty, value); }
        }
        #endregion

        public UserAvatarNew()
        {
            InitializeComponent();

            // Deferred rather than called directly, because properties set from XAML or bindings
            // are usually not yet assigned inside the constructor.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetAvatarInitials();
            });
        }

        /// <summary>
        /// Preset Initials win and are only uppercased. Otherwise both names must be non-empty:
        /// "ada" and "lovelace" give "AL". If either name is empty, Initials is left unchanged.
        /// </summary>
        private void SetAvatarInitials()
        {
            try
            {
                if (string.IsNullOrEmpty(this.Initials))
                {
                    if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
                    {
                        Initials = FirstName?[0].ToString() + LastName?[0].ToString();
                        Initials = Initials.ToUpper();
                    }
                }
                else
                {
                    Initials = Initials.ToUpper();
                }
            }
            catch (Exception exception)
            {
                // Any exception is sent in the background and swallowed, so a failure here is not
                // thrown out of the queued main-thread callback.
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
