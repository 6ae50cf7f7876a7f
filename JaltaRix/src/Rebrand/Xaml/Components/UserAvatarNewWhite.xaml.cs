/*
 * Displays a user avatar whose size, current-user flag, names and initials are bindable
 * properties. The constructor loads the XAML and then queues a single main-thread pass that fills
 * in upper-case initials. If no initials were supplied, that pass builds them from the first
 * letters of the first and last name. Supplied initials are only upper-cased.
 */
using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using System;
using JaltaRix.Models;
using JaltaRix.Rebrand.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAvatarNewWhite : ContentView
    {
        /// <summary>
        /// Defaults to the Large size when nothing is bound.
        /// </summary>
        public static readonly BindableProperty AvatarSizeProperty = BindableProperty.Create(nameof(AvatarSize), typeof(UserAvatarSize), typeof(UserAvatarNew), UserAvatarSize.Large);

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly BindableProperty IsCurrentUserProperty = BindableProperty.Create(nameof(IsCurrentUser), typeof(bool), typeof(UserAvatarNew), true);

        public static readonly BindableProperty FirstNameProperty = BindableProperty.Create(nameof(FirstName), typeof(string), typeof(UserAvatarNew), string.Empty);

        public static readonly BindableProperty LastNameProperty = BindableProperty.Create(nameof(LastName), typeof(string), typeof(UserAvatarNew), string.Empty);

        public static readonly BindableProperty InitialsProperty = BindableProperty.Create(nameof(Initials), typeof(string), typeof(UserAvatarNew), string.Empty);

        public UserAvatarSize AvatarSize
        {
            get => (UserAvatarSize)GetValue(AvatarSizeProperty);
            set => SetValue(AvatarSizeProperty, value);
        }
        public bool IsCurrentUser
        {
            get => (bool)GetValue(IsCurrentUserProperty);
            set => SetValue(IsCurrentUserProperty, value);
        }
        public string FirstName
        {
            get => (string)GetValue(FirstNameProperty);
            set => SetValue(FirstNameProperty, value);
        }
        public string LastName
        {
            get => (string)GetValue(LastNameProperty);
            set => SetValue(LastNameProperty, value);
        }
        public string Initials
        {
            get => (string)GetValue(InitialsProperty);
            set => SetValue(InitialsProperty, value);
        }

        public UserAvatarNewWhite()
        {
            InitializeComponent();

            // Queued rather than run inline, so values set after the constructor returns can be in
            // place when it runs. It runs once; later changes to the names or initials are not
            // reprocessed.
            Device.BeginInvokeOnMainThread(() => { SetAvatarInitials(); });
        }

        private void SetAvatarInitials()
        {
            try
            {
                // When initials are empty and either name is empty, Initials stays empty.
                if (string.IsNullOrEmpty(Initials))
                {
                    if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
                    {
                        // Both names are non-empty here, so indexing the first character is valid.
                        // For example, "ada" and "lovelace" give "al", which becomes "AL" on the
                        // next line.
                        Initials = FirstName?[0].ToString() + LastName?[0].ToString();
                        Initials = Initials.ToUpper();
                    }
                }
                else
                {
                    Initials = Initials.ToUpper();
                }
            }
            catch (Exception ex)
            {
                // Any exception is passed to RaygunHelper.SendInBackground instead of propagating
                // to the main-thread dispatcher.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
