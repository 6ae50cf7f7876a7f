/*
 * Builds a user card in code: a 48-by-48 circular badge holding initials, then the name, e-mail
 * and plan lines stacked beside it. The three text lines bind to FullName, UserEmail and
 * UserPlanType with the card as source. The badge text is not bound. Changes to FirstName or
 * LastName call UpdateInitials, which rebuilds it from both values, so the initials stay separate
 * from FullName and can differ from it.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    /// <summary>
    /// The signed-in user's card at the top of the navigation menu: initials badge, full name,
    /// e-mail address and plan type. FirstName and LastName give the initials.
    /// </summary>
    public class UserInfoCard : ContentView
    {
        /// <summary>
        /// Setting either name reruns UpdateInitials with the current values of both. Until one of
        /// them is first changed from its empty default, the badge stays blank.
        /// </summary>
        public static readonly BindableProperty FirstNameProperty = BindableProperty.Create(nameof(FirstName), typeof(string), typeof(UserInfoCard), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((UserInfoCard)bindable).UpdateInitials());
        public static readonly BindableProperty LastNameProperty = BindableProperty.Create(nameof(LastName), typeof(string), typeof(UserInfoCard), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((UserInfoCard)bindable).UpdateInitials());
        public static readonly BindableProperty FullNameProperty = BindableProperty.Create(nameof(FullName), typeof(string), typeof(UserInfoCard), string.Empty);
        public static readonly BindableProperty UserEmailProperty = BindableProperty.Create(nameof(UserEmail), typeof(string), typeof(UserInfoCard), string.Empty);
        public static readonly BindableProperty UserPlanTypeProperty = BindableProperty.Create(nameof(UserPlanType), typeof(string), typeof(UserInfoCard), string.Empty);

        public string FirstName { get => (string)GetValue(FirstNameProperty); set => SetValue(FirstNameProperty, value); }
        public string LastName { get => (string)GetValue(LastNameProperty); set => SetValue(LastNameProperty, value); }
        public string FullName { get => (string)GetValue(FullNameProperty); set => SetValue(FullNameProperty, value); }
        public string UserEmail { get => (string)GetValue(UserEmailProperty); set => SetValue(UserEmailProperty, value); }
        public string UserPlanType { get => (string)GetValue(UserPlanTypeProperty); set => SetValue(UserPlanTypeProperty, value); }

        /// <summary>
        /// Set only by UpdateInitials, because its text is derived from two properties rather than
        /// bound to one.
        /// </summary>
        private readonly Label InitialsLabel;

        public UserInfoCard()
        {
            InitialsLabel = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // CornerRadius 24 is half of the 48 width and height, which makes the frame a circle;
            // Padding 0 lets the centred label use the whole circle.
            var initialsFrame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 24,
                WidthRequest = 48,
                HeightRequest = 48,
                VerticalOptions = LayoutOptions.Center,
                Content = InitialsLabel
            };
            initialsFrame.SetDynamicResource(BackgroundColorProperty, "PrimaryPurple");

            var name = new BCLabelBold { FontSize = 16 };
            name.SetBinding(Label.TextProperty, new Binding(nameof(FullName), source: this));
            var email = new BCLabel { FontSize = 14 };
            email.SetBinding(Label.TextProperty, new Binding(nameof(UserEmail), source: this));
            var plan = new BCLabel { FontSize = 14 };
            // The plan line uses the same "PrimaryPurple" resource as the badge background, and it
            // follows runtime changes to that resource.
            plan.SetDynamicResource(Label.TextColorProperty, "PrimaryPurple");
            plan.SetBinding(Label.TextProperty, new Binding(nameof(UserPlanType), source: this));

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 12,
                Padding = new Thickness(16, 0),
                Children =
                {
                    initialsFrame,
                    new StackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center, Children = { name, email, plan } }
                }
            };
        }

        /// <summary>
        /// Takes the first character of each non-empty name and upper-cases the pair
        /// culture-independently. For example, "ada" and "lovelace" give "a" + "l", which becomes
        /// "AL". If only FirstName is set, one letter shows, and two empty or null names give an
        /// empty badge.
        /// </summary>
        private void UpdateInitials()
        {
            string first = string.IsNullOrEmpty(FirstName) ? string.Empty : FirstName.Substring(0, 1);
            string last = string.IsNullOrEmpty(LastName) ? string.Empty : LastName.Substring(0, 1);
            InitialsLabel.Text = (first + last).ToUpperInvariant();
        }
    }
}
