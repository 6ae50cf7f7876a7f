/*
 * Builds the whole settings row in code: the constructor creates every child view and binds it
 * back to this control's own bindable properties with source: this. Setting a property therefore
 * updates its view directly, with no BindingContext needed. Each part shows or hides on its own
 * boolean, and the control never ties these together, so the caller decides which combination
 * forms the edit state or the error state. The three events only forward a tap gesture on the
 * whole view and the Clicked events of the two buttons, with this control as sender.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A settings row that shows a value: title, description (or masked dots for a password), an
    /// optional status icon and red status text, a supplemental line, a red supplemental error with
    /// its own button (e.g. "Resolve", shown with the error), and on the right either the edit icon
    /// (edit state) or a call-to-action button (error state, e.g. "Verify"). Tapping the row raises
    /// ItemTappedEvent, the call-to-action ButtonClickedEvent and the supplemental button
    /// SupplementalButtonClickedEvent.
    /// </summary>
    public class DetailsMenuItem : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// Strings default to empty. Among the booleans, only the description, the edit icon, the
        /// edit state and the separator default to visible, so a fresh row shows its title, its
        /// description, the edit icon and a separator.
        /// </summary>
        public static readonly BindableProperty ItemTitleProperty = BindableProperty.Create(nameof(ItemTitle), typeof(string), typeof(DetailsMenuItem), string.Empty);
        public static readonly BindableProperty ItemDescriptionProperty = BindableProperty.Create(nameof(ItemDescription), typeof(string), typeof(DetailsMenuItem), string.Empty);
        /// <summary>
        /// The description and the masked password have separate flags, so showing the password
        /// does not hide the description; to show dots alone, the caller must set both flags.
        /// </summary>
        public static readonly BindableProperty DescriptionComponentIsVisibleProperty = BindableProperty.Create(nameof(DescriptionComponentIsVisible), typeof(bool), typeof(DetailsMenuItem), true);
        public static readonly BindableProperty PasswordComponentIsVisibleProperty = BindableProperty.Create(nameof(PasswordComponentIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty IconIsVisibleProperty = BindableProperty.Create(nameof(IconIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty IconResourceIdProperty = BindableProperty.Create(nameof(IconResourceId), typeof(string), typeof(DetailsMenuItem), string.Empty);
        public static readonly BindableProperty ErrorLabelIsVisibleProperty = BindableProperty.Create(nameof(ErrorLabelIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty ErrorLabelDescriptionProperty = BindableProperty.Create(nameof(ErrorLabelDescription), typeof(string), typeof(DetailsMenuItem), string.Empty);
        public static readonly BindableProperty SupplementalDescriptionIsVisibleProperty = BindableProperty.Create(nameof(SupplementalDescriptionIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty SupplementalDescriptionProperty = BindableProperty.Create(nameof(SupplementalDescription), typeof(string), typeof(DetailsMenuItem), string.Empty);
        public static readonly BindableProperty SupplementalButtonTextProperty = BindableProperty.Create(nameof(SupplementalButtonText), typeof(string), typeof(DetailsMenuItem), string.Empty);
        public static readonly BindableProperty SupplementalErrorIsVisibleProperty = BindableProperty.Create(nameof(SupplementalErrorIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty SupplementalErrorDescriptionProperty = BindableProperty.Create(nameof(SupplementalErrorDescription), typeof(string), typeof(DetailsMenuItem), string.Empty);
        /// <summary>
        /// The edit icon sits inside the edit-state wrapper, so it appears only when this flag and
        /// EditCTAStateIsVisible are both true.
        /// </summary>
        public static readonly BindableProperty EditIconIsVisibleProperty = BindableProperty.Create(nameof(EditIconIsVisible), typeof(bool), typeof(DetailsMenuItem), true);
        public static readonly BindableProperty EditCTAStateIsVisibleProperty = BindableProperty.Create(nameof(EditCTAStateIsVisible), typeof(bool), typeof(DetailsMenuItem), true);
        /// <summary>
        /// This flag does not depend on EditCTAStateIsVisible, and both default so the edit state
        /// shows; to switch to the error state, the caller must turn one off and the other on.
        /// </summary>
        public static readonly BindableProperty ErrorCTAStateIsVisibleProperty = BindableProperty.Create(nameof(ErrorCTAStateIsVisible), typeof(bool), typeof(DetailsMenuItem), false);
        public static readonly BindableProperty CTAButtonTextProperty = BindableProperty.Create(nameof(CTAButtonText), typeof(string), typeof(DetailsMenuItem), string.Empty);
        /// <summary>
        /// Despite its name, this flag drives the Separator at the bottom of the row.
        /// </summary>
        public static readonly BindableProperty BoxViewIsVisibleProperty = BindableProperty.Create(nameof(BoxViewIsVisible), typeof(bool), typeof(DetailsMenuItem), true);

        public string ItemTitle { get => (string)GetValue(ItemTitleProperty); set => SetValue(ItemTitleProperty, value); }
        public string ItemDescription { get => (string)GetValue(ItemDescriptionProperty); set => SetValue(ItemDescriptionProperty, value); }
        public bool DescriptionComponentIsVisible { get => (bool)GetValue(DescriptionComponentIsVisibleProperty); set => SetValue(DescriptionComponentIsVisibleProperty, value); }
        public bool PasswordComponentIsVisible { get => (bool)GetValue(PasswordComponentIsVisibleProperty); set => SetValue(PasswordComponentIsVisibleProperty, value); }
        public bool IconIsVisible { get => (bool)GetValue(IconIsVisibleProperty); set => SetValue(IconIsVisibleProperty, value); }
        public string IconResourceId { get => (string)GetValue(IconResourceIdProperty); set => SetValue(IconResourceIdProperty, value); }
        public bool ErrorLabelIsVisible { get => (bool)GetValue(ErrorLabelIsVisibleProperty); set => SetValue(ErrorLabelIsVisibleProperty, value); }
        public string ErrorLabelDescription { get => (string)GetValue(ErrorLabelDescriptionProperty); set => SetValue(ErrorLabelDescriptionProperty, value); }
        public bool SupplementalDescriptionIsVisible { get => (bool)GetValue(SupplementalDescriptionIsVisibleProperty); set => SetValue(SupplementalDescriptionIsVisibleProperty, value); }
        public string SupplementalDescription { get => (string)GetValue(SupplementalDescriptionProperty); set => SetValue(SupplementalDescriptionProperty, value); }
        public string SupplementalButtonText { get => (string)GetValue(SupplementalButtonTextProperty); set => SetValue(SupplementalButtonTextProperty, value); }
        public bool SupplementalErrorIsVisible { get => (bool)GetValue(SupplementalErrorIsVisibleProperty); set => SetValue(SupplementalErrorIsVisibleProperty, value); }
        public string SupplementalErrorDescription { get => (string)GetValue(SupplementalErrorDescriptionProperty); set => SetValue(SupplementalErrorDescriptionProperty, value); }
        public bool EditIconIsVisible { get => (bool)GetValue(EditIconIsVisibleProperty); set => SetValue(EditIconIsVisibleProperty, value); }
        public bool EditCTAStateIsVisible { get => (bool)GetValue(EditCTAStateIsVisibleProperty); set => SetValue(EditCTAStateIsVisibleProperty, value); }
        public bool ErrorCTAStateIsVisible { get => (bool)GetValue(ErrorCTAStateIsVisibleProperty); set => SetValue(ErrorCTAStateIsVisibleProperty, value); }
        public string CTAButtonText { get => (string)GetValue(CTAButtonTextProperty); set => SetValue(CTAButtonTextProperty, value); }
        public bool BoxViewIsVisible { get => (bool)GetValue(BoxViewIsVisibleProperty); set => SetValue(BoxViewIsVisibleProperty, value); }

        #endregion Bindable Properties

        /// <summary>
        /// Each event is raised with this control as sender and the EventArgs of the original
        /// gesture or click.
        /// </summary>
        public event EventHandler ItemTappedEvent;
        public event EventHandler ButtonClickedEvent;
        public event EventHandler SupplementalButtonClickedEvent;

        public DetailsMenuItem()
        {
            var title = new BCLabelBold { FontSize = 16 };
            // The source is this control, not the BindingContext, so the text follows ItemTitle
            // whatever the row's BindingContext is.
            title.SetBinding(Label.TextProperty, new Binding(nameof(ItemTitle), source: this));

            var description = new BCLabel { FontSize = 14 };
            description.SetBinding(Label.TextProperty, new Binding(nameof(ItemDescription), source: this));
            description.SetBinding(IsVisibleProperty, new Binding(nameof(DescriptionComponentIsVisible), source: this));

            // The dots are fixed text, eight of them whatever the real value; nothing binds a
            // value to this label.
            var password = new BCLabel { FontSize = 14, Text = "••••••••" };
            password.SetBinding(IsVisibleProperty, new Binding(nameof(PasswordComponentIsVisible), source: this));

            // The status icon and the red label share one horizontal row. That row has no
            // visibility binding of its own, so each child hides on its own flag.
            var statusIcon = new SVGIcon { WidthRequest = 14, HeightRequest = 14, VerticalOptions = LayoutOptions.Center };
            statusIcon.SetBinding(SVGIcon.ResourceIdProperty, new Binding(nameof(IconResourceId), source: this));
            statusIcon.SetBinding(IsVisibleProperty, new Binding(nameof(IconIsVisible), source: this));
            var errorLabel = new BCLabel { FontSize = 14, VerticalOptions = LayoutOptions.Center };
            // A dynamic resource looks up the colour under the key SecondaryRed and follows any
            // later change to that resource.
            errorLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryRed");
            errorLabel.SetBinding(Label.TextProperty, new Binding(nameof(ErrorLabelDescription), source: this));
            errorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(ErrorLabelIsVisible), source: this));
            var statusRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { statusIcon, errorLabel } };

            var supplementalDescription = new BCLabel { FontSize = 14, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            supplementalDescription.SetBinding(Label.TextProperty, new Binding(nameof(SupplementalDescription), source: this));
            var supplementalButton = new PrimaryButton { HeightRequest = 32, MinimumHeightRequest = 32, Padding = new Thickness(16, 0) };
            supplementalButton.SetBinding(Button.TextProperty, new Binding(nameof(SupplementalButtonText), source: this));
            // Visibility follows SupplementalButtonText through StringIsNullOrEmptyConverter, not
            // a flag of its own.
            supplementalButton.SetBinding(IsVisibleProperty, new Binding(nameof(SupplementalButtonText), source: this, converter: new StringIsNullOrEmptyConverter()));
            supplementalButton.Clicked += (sender, e) => SupplementalButtonClickedEvent?.Invoke(this, e);
            // This row holds only the supplemental description. The supplemental button is placed
            // in the error row below, so it can appear only while SupplementalErrorIsVisible is
            // true.
            var supplementalRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { supplementalDescription } };
            supplementalRow.SetBinding(IsVisibleProperty, new Binding(nameof(SupplementalDescriptionIsVisible), source: this));

            // StartAndExpand takes the free width, which pushes the supplemental button to the
            // right edge of the error row.
            var supplementalError = new BCLabel { FontSize = 14, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            supplementalError.SetDynamicResource(Label.TextColorProperty, "SecondaryRed");
            supplementalError.SetBinding(Label.TextProperty, new Binding(nameof(SupplementalErrorDescription), source: this));
            var supplementalErrorRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { supplementalError, supplementalButton } };
            supplementalErrorRow.SetBinding(IsVisibleProperty, new Binding(nameof(SupplementalErrorIsVisible), source: this));

            // The icon resource is fixed here; only its visibility is bindable.
            var editIcon = new SVGIcon { ResourceId = "bc-icons-fa-edit-gray.svg", WidthRequest = 16, HeightRequest = 16, VerticalOptions = LayoutOptions.Center };
            editIcon.SetBinding(IsVisibleProperty, new Binding(nameof(EditIconIsVisible), source: this));
            // The wrapper gives the edit state its own visibility flag, separate from the icon's
            // flag.
            var editState = new ContentView { Content = editIcon, VerticalOptions = LayoutOptions.Center };
            editState.SetBinding(IsVisibleProperty, new Binding(nameof(EditCTAStateIsVisible), source: this));

            // The button has a fixed height of 32 and 16 units of horizontal padding, the same as
            // the supplemental button, so both buttons look alike.
            var ctaButton = new PrimaryButton { HeightRequest = 32, MinimumHeightRequest = 32, Padding = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center };
            ctaButton.SetBinding(Button.TextProperty, new Binding(nameof(CTAButtonText), source: this));
            ctaButton.SetBinding(IsVisibleProperty, new Binding(nameof(ErrorCTAStateIsVisible), source: this));
            ctaButton.Clicked += (sender, e) => ButtonClickedEvent?.Invoke(this, e);

            // The 16-unit top margin matches the row's top padding, so the content has 16 units of
            // space above it and 16 below it before the separator.
            var separator = new Separator { Margin = new Thickness(0, 16, 0, 0) };
            separator.SetBinding(IsVisibleProperty, new Binding(nameof(BoxViewIsVisible), source: this));

            // The recognizer is added to the whole view, so a tap anywhere in the row raises
            // ItemTappedEvent.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ItemTappedEvent?.Invoke(this, e);
            GestureRecognizers.Add(tap);

            Padding = new Thickness(0, 16, 0, 0);
            // The outer stack has zero spacing. In order, it holds a horizontal row (the text
            // column, the edit state and the call-to-action button), then the supplemental row,
            // then the error row, then the separator.
            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new StackLayout
                            {
                                // This column fills the width left over by the edit state and the
                                // button, with 4 units between the title, description, password
                                // and status row.
                                Spacing = 4,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children = { title, description, password, statusRow }
                            },
                            editState,
                            ctaButton
                        }
                    },
                    supplementalRow,
                    supplementalErrorRow,
                    separator
                }
            };
        }
    }
}
