/*
 * Lays out one record card as a vertical stack built in code, with each child bound to this view's
 * own bindable properties rather than to the page's BindingContext. Data flows in through those
 * properties. For the e-mail field and the optional switch it also flows back out through two-way
 * bindings, so EmailText and OptionalFeatureToggled follow what the user types or toggles. The
 * only outward signal is SendRecordButtonClicked, which reads EmailText at the moment of the
 * click; a subscribing page can read OptionalFeatureToggled at that point too. Bindings, not code,
 * drive the visibility of the warning and the optional row.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// One record type on the records page (messages, calendar, journal, calls, payments, info
    /// library): its icon and name, what the record holds (bullet points), the e-mail address it
    /// goes to, an optional warning, an optional extra to include (OptionalToggleText, e.g. call
    /// transcripts; offered while OptionalFeatureIsEnabled) and the send button. The button is
    /// enabled while CanSendRecord and raises SendRecordButtonClicked with the e-mail address.
    /// </summary>
    public class SendRecordView : ContentView
    {
        public static readonly BindableProperty FeatureIconSourceProperty = BindableProperty.Create(nameof(FeatureIconSource), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty RecordTypeTextProperty = BindableProperty.Create(nameof(RecordTypeText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty FirstBulletpointTextProperty = BindableProperty.Create(nameof(FirstBulletpointText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty SecondBulletpointTextProperty = BindableProperty.Create(nameof(SecondBulletpointText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty ThirdBulletpointTextProperty = BindableProperty.Create(nameof(ThirdBulletpointText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty ShowPremiumBadgeProperty = BindableProperty.Create(nameof(ShowPremiumBadge), typeof(bool), typeof(SendRecordView), false);
        public static readonly BindableProperty EmailTextProperty = BindableProperty.Create(nameof(EmailText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty WarningTextProperty = BindableProperty.Create(nameof(WarningText), typeof(string), typeof(SendRecordView), string.Empty);
        /// <summary>
        /// CanSendRecord defaults to true, so the send button is enabled until a page sets it to
        /// false.
        /// </summary>
        public static readonly BindableProperty CanSendRecordProperty = BindableProperty.Create(nameof(CanSendRecord), typeof(bool), typeof(SendRecordView), true);
        public static readonly BindableProperty OptionalToggleTextProperty = BindableProperty.Create(nameof(OptionalToggleText), typeof(string), typeof(SendRecordView), string.Empty);
        public static readonly BindableProperty OptionalFeatureIsEnabledProperty = BindableProperty.Create(nameof(OptionalFeatureIsEnabled), typeof(bool), typeof(SendRecordView), false);
        /// <summary>
        /// Declared two-way by default, so a page binding to OptionalFeatureToggled receives the
        /// switch state without naming a mode.
        /// </summary>
        public static readonly BindableProperty OptionalFeatureToggledProperty = BindableProperty.Create(nameof(OptionalFeatureToggled), typeof(bool), typeof(SendRecordView), false, BindingMode.TwoWay);

        public string FeatureIconSource { get => (string)GetValue(FeatureIconSourceProperty); set => SetValue(FeatureIconSourceProperty, value); }
        public string RecordTypeText { get => (string)GetValue(RecordTypeTextProperty); set => SetValue(RecordTypeTextProperty, value); }
        public string FirstBulletpointText { get => (string)GetValue(FirstBulletpointTextProperty); set => SetValue(FirstBulletpointTextProperty, value); }
        public string SecondBulletpointText { get => (string)GetValue(SecondBulletpointTextProperty); set => SetValue(SecondBulletpointTextProperty, value); }
        public string ThirdBulletpointText { get => (string)GetValue(ThirdBulletpointTextProperty); set => SetValue(ThirdBulletpointTextProperty, value); }
        public bool ShowPremiumBadge { get => (bool)GetValue(ShowPremiumBadgeProperty); set => SetValue(ShowPremiumBadgeProperty, value); }
        public string EmailText { get => (string)GetValue(EmailTextProperty); set => SetValue(EmailTextProperty, value); }
        public string WarningText { get => (string)GetValue(WarningTextProperty); set => SetValue(WarningTextProperty, value); }
        public bool CanSendRecord { get => (bool)GetValue(CanSendRecordProperty); set => SetValue(CanSendRecordProperty, value); }
        public string OptionalToggleText { get => (string)GetValue(OptionalToggleTextProperty); set => SetValue(OptionalToggleTextProperty, value); }
        public bool OptionalFeatureIsEnabled { get => (bool)GetValue(OptionalFeatureIsEnabledProperty); set => SetValue(OptionalFeatureIsEnabledProperty, value); }

        /// <summary>
        /// Whether the user chose to include the optional extra.
        /// </summary>
        public bool OptionalFeatureToggled { get => (bool)GetValue(OptionalFeatureToggledProperty); set => SetValue(OptionalFeatureToggledProperty, value); }

        public event Action<string> SendRecordButtonClicked;

        public SendRecordView()
        {
            // One converter instance serves the warning's visibility binding, turning WarningText
            // into the bool that IsVisible needs.
            var hasText = new StringIsNullOrEmptyConverter();

            var icon = new SVGIcon { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            // The icon's ResourceId is bound to FeatureIconSource instead of being fixed at
            // construction.
            icon.SetBinding(SVGIcon.ResourceIdProperty, new Binding(nameof(FeatureIconSource), source: this));
            var recordType = new BCLabelBold { FontSize = 18, VerticalOptions = LayoutOptions.Center };
            recordType.SetBinding(Label.TextProperty, new Binding(nameof(RecordTypeText), source: this));

            var bullets = new StackLayout { Spacing = 0, Margin = new Thickness(0, 16, 0, 0) };
            // Exactly three bullet views are created whatever their texts hold. Each binds by the
            // property's PropertyName, so the paths are FirstBulletpointText,
            // SecondBulletpointText and ThirdBulletpointText. An empty text still leaves its
            // bullet view in the stack.
            foreach (var bulletProperty in new[] { FirstBulletpointTextProperty, SecondBulletpointTextProperty, ThirdBulletpointTextProperty })
            {
                var bullet = new SendRecordPremiumBulletpointView();
                bullet.SetBinding(SendRecordPremiumBulletpointView.BulletpointTextProperty, new Binding(bulletProperty.PropertyName, source: this));
                // All three bullets receive the same ShowPremiumBadge value, since the view has
                // only one flag for them.
                bullet.SetBinding(SendRecordPremiumBulletpointView.ShowPremiumBadgeProperty, new Binding(nameof(ShowPremiumBadge), source: this));
                bullets.Children.Add(bullet);
            }

            var email = new Entry { FontSize = 14, Keyboard = Keyboard.Email, Placeholder = "Email" };
            // The binding is two-way, so each edit writes EmailText, which is the value later
            // passed to SendRecordButtonClicked.
            email.SetBinding(Entry.TextProperty, new Binding(nameof(EmailText), BindingMode.TwoWay, source: this));

            var warning = new BCLabel { FontSize = 14 };
            warning.SetDynamicResource(Label.TextColorProperty, "SecondaryRed");
            warning.SetBinding(Label.TextProperty, new Binding(nameof(WarningText), source: this));
            // WarningText feeds both the text and the visibility, so the page controls the warning
            // by setting WarningText alone, with no separate visibility property.
            warning.SetBinding(IsVisibleProperty, new Binding(nameof(WarningText), source: this, converter: hasText));

            var optionalText = new BCLabel { FontSize = 14, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            optionalText.SetBinding(Label.TextProperty, new Binding(nameof(OptionalToggleText), source: this));
            var optionalSwitch = new Switch { VerticalOptions = LayoutOptions.Center };
            // The switch writes back into OptionalFeatureToggled, and a value set from code moves
            // the switch.
            optionalSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(OptionalFeatureToggled), BindingMode.TwoWay, source: this));
            var optionalRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { optionalText, optionalSwitch } };
            // Hiding the row leaves OptionalFeatureToggled unchanged, so a value toggled earlier
            // survives while the row is hidden.
            optionalRow.SetBinding(IsVisibleProperty, new Binding(nameof(OptionalFeatureIsEnabled), source: this));

            var sendButton = new PrimaryButton { Text = "Send record", HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 16, 0, 0) };
            // The enabled state comes only from CanSendRecord; the view does not check the e-mail
            // text itself.
            sendButton.SetBinding(IsEnabledProperty, new Binding(nameof(CanSendRecord), source: this));
            // The handler passes EmailText as it stands at the click, for example an empty string
            // if nothing was typed and nothing was bound.
            sendButton.Clicked += (sender, e) => SendRecordButtonClicked?.Invoke(EmailText);

            Padding = new Thickness(16, 16);
            // From the top the order is: the icon and title row, the bullets, the e-mail field,
            // the warning, the optional row and the send button, each 8 units apart.
            Content = new StackLayout
            {
                Spacing = 8,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, Children = { icon, recordType } },
                    bullets,
                    email,
                    warning,
                    optionalRow,
                    sendButton
                }
            };
        }
    }
}
