/*
 * Draws a count badge as a Frame holding one centred Label. BadgeText and BadgeBackgroundColor
 * push their new values into that label's Text and the frame's BackgroundColor through change
 * callbacks. Badge adds BadgeTextColor, which writes into the same label. Badge's constructor runs
 * after SmallBadge's, so its larger padding, corner radius and height replace the base sizes while
 * the label and callbacks stay shared.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A small round badge with a count (e.g. the number of attachments on a message).
    /// </summary>
    public class SmallBadge : Frame
    {
        /// <summary>
        /// Only changes reach the label; the empty-string default is never written, so the label
        /// keeps its own initial text until BadgeText is set to something else.
        /// </summary>
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(
            nameof(BadgeText),
            typeof(string),
            typeof(SmallBadge),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((SmallBadge)bindable).TextLabel.Text = (string)newValue);

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(
            nameof(BadgeBackgroundColor),
            typeof(Color),
            typeof(SmallBadge),
            Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((SmallBadge)bindable).BackgroundColor = (Color)newValue);

        public Color BadgeBackgroundColor
        {
            get => (Color)GetValue(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }

        /// <summary>
        /// Created in the constructor and protected so Badge can recolour the same label that the
        /// callbacks above write to.
        /// </summary>
        protected readonly Label TextLabel;

        public SmallBadge()
        {
            HasShadow = false;
            Padding = new Thickness(4, 1);
            // Half the 18 height, so the short ends are fully round; longer text can widen the
            // frame, since only the minimum width is set.
            CornerRadius = 9;
            MinimumWidthRequest = 18;
            HeightRequest = 18;
            TextLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Content = TextLabel;
        }
    }

    /// <summary>
    /// A count badge on a menu row; like SmallBadge with a settable text colour.
    /// </summary>
    public class Badge : SmallBadge
    {
        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(
            nameof(BadgeTextColor),
            typeof(Color),
            typeof(Badge),
            Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((Badge)bindable).TextLabel.TextColor = (Color)newValue);

        public Color BadgeTextColor
        {
            get => (Color)GetValue(BadgeTextColorProperty);
            set => SetValue(BadgeTextColorProperty, value);
        }

        public Badge()
        {
            Padding = new Thickness(6, 2);
            // Again half the height, 10 of 20, so the ends stay fully round at the larger size.
            CornerRadius = 10;
            HeightRequest = 20;
        }
    }
}
