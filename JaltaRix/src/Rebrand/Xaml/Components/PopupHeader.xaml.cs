/*
 * Popup header view that exposes bindable title text, action-button text, a chevron flag and an
 * icon control, and turns taps on its close and action buttons into the parameterless
 * OnCloseTapped and OnActionTapped events. The constructor loads the XAML first and then points
 * IconControl at the SVGIconSource element, so callers can reach the header's icon through a
 * property.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]	//This will pre-compile the Xaml so that if you make a Xaml error, it will show up in your project's error list
    public partial class PopupHeader : ContentView
    {
        #region Bindable properties
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string ActionButtonText
        {
            get => (string)GetValue(ActionButtonTextProperty);
            set => SetValue(ActionButtonTextProperty, value);
        }

        public bool ShowChevron
        {
            get => (bool)GetValue(ShowChevronProperty);
            set => SetValue(ShowChevronProperty, value);
        }

        public SVGIcon IconControl
        {
            get => (SVGIcon)GetValue(IconControlProperty);
            set => SetValue(IconControlProperty, value);
        }

        /// <summary>
        /// Both events pass no arguments, and a tap with no subscriber does nothing because the
        /// handlers use a null-conditional invoke.
        /// </summary>
        public event Action OnCloseTapped;
        public event Action OnActionTapped;

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(PopupHeader), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty ActionButtonTextProperty =
        BindableProperty.Create(nameof(ActionButtonText), typeof(string), typeof(PopupHeader), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty ShowChevronProperty =
        BindableProperty.Create(nameof(ShowChevron), typeof(bool), typeof(PopupHeader), default(bool), BindingMode.OneWay);

        /// <summary>
        /// The default SVGIcon is created once with this static field and is shared as the default
        /// by every header until the constructor replaces it.
        /// </summary>
        public static readonly BindableProperty IconControlProperty =
        BindableProperty.Create(nameof(IconControl), typeof(SVGIcon), typeof(PopupHeader), new SVGIcon(), BindingMode.OneWay);
        #endregion

        public PopupHeader()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because SVGIconSource is only set once the XAML has
            // loaded.
            IconControl = SVGIconSource;
        }

        /// <summary>
        /// Forwards the tap to OnCloseTapped and discards the sender and event args.
        /// </summary>
        void CloseButton_Tapped(object sender, EventArgs e)
        {
            OnCloseTapped?.Invoke();
        }

        void ActionButton_Tapped(object sender, EventArgs e)
        {
            OnActionTapped?.Invoke();
        }
    }
}
