/*
 * Shows a warning view built from compiled XAML and raises a parameterless event when tapped. The
 * bindable Text and ShowChevron properties hold values set by the page, with two-way binding by
 * default. The constructor builds the XAML tree, then exposes its named frame through
 * FrameControl. A tap handler forwards gestures to OnTapped subscribers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningFrame : ContentView
    {
        /// <summary>
        /// The default Frame is created once and shared by every instance until its constructor
        /// replaces it.
        /// </summary>
        public static readonly BindableProperty FrameControlProperty =
            BindableProperty.Create(nameof(FrameControl),
                typeof(Frame),
                typeof(WarningFrame),
                new Frame(),
                BindingMode.TwoWay);

        public Frame FrameControl
        {
            get { return (Frame)GetValue(FrameControlProperty); }
            set { SetValue(FrameControlProperty, value); }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text),
                typeof(string),
                typeof(WarningFrame),
                string.Empty,
                BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty ShowChevronProperty =
            BindableProperty.Create(nameof(ShowChevron),
                typeof(bool),
                typeof(WarningFrame),
                default(bool),
                BindingMode.TwoWay);

        public bool ShowChevron
        {
            get { return (bool)GetValue(ShowChevronProperty); }
            set { SetValue(ShowChevronProperty, value); }
        }

        public event Action OnTapped;

        public WarningFrame()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns frameControl; before that call the
            // field is still null.
            FrameControl = frameControl;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // With no subscribers a tap does nothing.
            OnTapped?.Invoke();
        }
    }
}
