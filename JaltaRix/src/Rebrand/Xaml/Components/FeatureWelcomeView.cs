/*
 * Builds a welcome panel in code and binds each label and the button to this view's own properties
 * with source: this. One loop creates the five bullet labels from the bullet properties; each
 * label gets a leading bullet character and shows or hides based on its own text. The video
 * support only records state: SetVideoSource copies WelcomeVideoUrl into VideoSource and StopVideo
 * clears it. VideoSource is a plain auto-property, so setting it raises no PropertyChanged, and
 * readers must fetch it after calling either method.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// The welcome shown on a feature's first visit: a title, a description, up to five bullet
    /// points (empty ones hide) and a get-started button. The feature's intro video is given by
    /// WelcomeVideoUrl; pages call SetVideoSource when the view shows and StopVideo when it goes.
    /// </summary>
    public class FeatureWelcomeView : ContentView
    {
        #region Bindable Properties

        public static readonly BindableProperty WelcomeTitleTextProperty = BindableProperty.Create(nameof(WelcomeTitleText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty WelcomeDescriptionTextProperty = BindableProperty.Create(nameof(WelcomeDescriptionText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty FirstBulletpointTextProperty = BindableProperty.Create(nameof(FirstBulletpointText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty SecondBulletpointTextProperty = BindableProperty.Create(nameof(SecondBulletpointText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty ThirdBulletpointTextProperty = BindableProperty.Create(nameof(ThirdBulletpointText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty FourthBulletpointTextProperty = BindableProperty.Create(nameof(FourthBulletpointText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty FifthBulletpointTextProperty = BindableProperty.Create(nameof(FifthBulletpointText), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        public static readonly BindableProperty WelcomeVideoUrlProperty = BindableProperty.Create(nameof(WelcomeVideoUrl), typeof(string), typeof(FeatureWelcomeView), string.Empty);
        /// <summary>
        /// Unless ButtonText is set, the button reads "Get started".
        /// </summary>
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(FeatureWelcomeView), "Get started");
        /// <summary>
        /// The button and the title both default to visible; setting either flag false hides that
        /// element.
        /// </summary>
        public static readonly BindableProperty ShowGetStartedButtonProperty = BindableProperty.Create(nameof(ShowGetStartedButton), typeof(bool), typeof(FeatureWelcomeView), true);
        public static readonly BindableProperty ShowWelcomeTitleTextProperty = BindableProperty.Create(nameof(ShowWelcomeTitleText), typeof(bool), typeof(FeatureWelcomeView), true);

        public string WelcomeTitleText { get => (string)GetValue(WelcomeTitleTextProperty); set => SetValue(WelcomeTitleTextProperty, value); }
        public string WelcomeDescriptionText { get => (string)GetValue(WelcomeDescriptionTextProperty); set => SetValue(WelcomeDescriptionTextProperty, value); }
        public string FirstBulletpointText { get => (string)GetValue(FirstBulletpointTextProperty); set => SetValue(FirstBulletpointTextProperty, value); }
        public string SecondBulletpointText { get => (string)GetValue(SecondBulletpointTextProperty); set => SetValue(SecondBulletpointTextProperty, value); }
        public string ThirdBulletpointText { get => (string)GetValue(ThirdBulletpointTextProperty); set => SetValue(ThirdBulletpointTextProperty, value); }
        public string FourthBulletpointText { get => (string)GetValue(FourthBulletpointTextProperty); set => SetValue(FourthBulletpointTextProperty, value); }
        public string FifthBulletpointText { get => (string)GetValue(FifthBulletpointTextProperty); set => SetValue(FifthBulletpointTextProperty, value); }
        public string WelcomeVideoUrl { get => (string)GetValue(WelcomeVideoUrlProperty); set => SetValue(WelcomeVideoUrlProperty, value); }
        public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
        public bool ShowGetStartedButton { get => (bool)GetValue(ShowGetStartedButtonProperty); set => SetValue(ShowGetStartedButtonProperty, value); }
        public bool ShowWelcomeTitleText { get => (bool)GetValue(ShowWelcomeTitleTextProperty); set => SetValue(ShowWelcomeTitleTextProperty, value); }

        #endregion Bindable Properties

        /// <summary>
        /// A plain Action with no arguments, raised from the button's Clicked with the sender and
        /// args dropped.
        /// </summary>
        public event Action GetStartedButtonClicked;

        /// <summary>
        /// The video playing in the view: the WelcomeVideoUrl from SetVideoSource until StopVideo.
        /// </summary>
        public string VideoSource { get; private set; }

        public FeatureWelcomeView()
        {
            var title = new BCLabelBold { FontSize = 20, HorizontalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(WelcomeTitleText), source: this));
            title.SetBinding(IsVisibleProperty, new Binding(nameof(ShowWelcomeTitleText), source: this));

            var description = new BCLabel { FontSize = 16, Margin = new Thickness(0, 16, 0, 16) };
            description.SetBinding(Label.TextProperty, new Binding(nameof(WelcomeDescriptionText), source: this));

            var bullets = new StackLayout { Spacing = 0 };
            // The order of this array sets the display order, from the first bullet at the top to
            // the fifth at the bottom.
            foreach (var bulletProperty in new[] { FirstBulletpointTextProperty, SecondBulletpointTextProperty, ThirdBulletpointTextProperty, FourthBulletpointTextProperty, FifthBulletpointTextProperty })
            {
                var bullet = new BCLabel { FontSize = 16, Margin = new Thickness(0, 0, 0, 8) };
                // PropertyName comes from the nameof used when each property was created, so it
                // matches the CLR property. With stringFormat, a bullet text of "Track hours"
                // shows as "• Track hours".
                bullet.SetBinding(Label.TextProperty, new Binding(bulletProperty.PropertyName, source: this, stringFormat: "• {0}"));
                // Visibility is bound to the same property through StringIsNullOrEmptyConverter,
                // so it follows the bullet's text rather than a separate flag.
                bullet.SetBinding(IsVisibleProperty, new Binding(bulletProperty.PropertyName, source: this, converter: new StringIsNullOrEmptyConverter()));
                bullets.Children.Add(bullet);
            }

            // The 32-unit top margin separates the button from the bullets, because the outer
            // stack has zero spacing.
            var getStartedButton = new PrimaryButton { HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 32, 0, 0) };
            getStartedButton.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            getStartedButton.SetBinding(IsVisibleProperty, new Binding(nameof(ShowGetStartedButton), source: this));
            getStartedButton.Clicked += (sender, e) => GetStartedButtonClicked?.Invoke();

            // Thickness(16, 32) gives 16 units of padding left and right and 32 units top and
            // bottom.
            Padding = new Thickness(16, 32);
            Content = new StackLayout
            {
                Spacing = 0,
                Children = { title, description, bullets, getStartedButton }
            };
        }

        /// <summary>
        /// WelcomeVideoUrl is read once, at the moment of the call; a later change to it does not
        /// reach VideoSource until this method runs again. With the default empty URL, VideoSource
        /// becomes an empty string, not null.
        /// </summary>
        public void SetVideoSource()
        {
            VideoSource = WelcomeVideoUrl;
        }

        public void StopVideo()
        {
            // Null here marks the stopped state, which stays distinct from the empty string that
            // SetVideoSource can store.
            VideoSource = null;
        }
    }
}
