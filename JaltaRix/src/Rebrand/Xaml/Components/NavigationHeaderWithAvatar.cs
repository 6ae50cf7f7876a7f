/*
 * Extends the base navigation header by inserting a round initials badge into its title row and
 * making the title area tappable. The constructor looks up the base header's elements named
 * TitleLabel and TitleLayout; if either cannot be found, that part of the setup is skipped without
 * error. The badge stays hidden until CoparentInitials changes to a non-empty string, and
 * UpdateAvatar re-evaluates both the badge text and its visibility on each change.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A NavigationHeader whose title (a conversation's) shows the co-parent's initials in a round
    /// badge before it and can be tapped (OnTitleTapped).
    /// </summary>
    public class NavigationHeaderWithAvatar : NavigationHeader
    {
        public static readonly BindableProperty CoparentInitialsProperty = BindableProperty.Create(
            nameof(CoparentInitials),
            typeof(string),
            typeof(NavigationHeaderWithAvatar),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((NavigationHeaderWithAvatar)bindable).UpdateAvatar());

        public string CoparentInitials
        {
            get => (string)GetValue(CoparentInitialsProperty);
            set => SetValue(CoparentInitialsProperty, value);
        }

        public event EventHandler OnTitleTapped;

        private readonly Frame AvatarFrame;
        private readonly Label AvatarLabel;

        public NavigationHeaderWithAvatar()
        {
            AvatarLabel = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A 28 by 28 frame with corner radius 14 (half the side) draws a circle. It starts
            // hidden because the default empty initials raise no change callback.
            AvatarFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 14,
                WidthRequest = 28,
                HeightRequest = 28,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                Content = AvatarLabel
            };
            AvatarFrame.SetDynamicResource(BackgroundColorProperty, "PrimaryPurple");

            // The title row of the base header: the avatar goes before the title label, and the
            // title area (input-transparent in the base) takes taps.
            var titleLabel = this.FindByName<Label>("TitleLabel");
            if (titleLabel?.Parent is Layout<View> titleRow)
            {
                // Index 0 puts the badge ahead of every existing child in the row, including the
                // title label.
                titleRow.Children.Insert(0, AvatarFrame);
            }

            var titleLayout = this.FindByName<View>("TitleLayout");
            if (titleLayout != null)
            {
                titleLayout.InputTransparent = false;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OnTitleTapped?.Invoke(this, EventArgs.Empty);
                titleLayout.GestureRecognizers.Add(tap);
            }
        }

        /// <summary>
        /// Clearing the initials to null or empty hides the badge again, so setting "AB" and then
        /// "" shows the badge and then removes it.
        /// </summary>
        private void UpdateAvatar()
        {
            AvatarLabel.Text = CoparentInitials;
            AvatarFrame.IsVisible = !string.IsNullOrEmpty(CoparentInitials);
        }
    }
}
