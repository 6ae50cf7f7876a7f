/*
 * Defines a tappable pill-shaped filter tag whose colour and text are bindable properties. The
 * constructor copies both values onto the named frame and label once, on a queued main-thread
 * pass, so later property changes do not repaint them. SetPillText can override the label text
 * afterwards, and taps are forwarded to OnPillTapped subscribers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPill : ContentView
    {
        public static readonly BindableProperty PillColorProperty =
            BindableProperty.Create(propertyName: "PillColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(FilterPill),
                                    defaultValue: Color.FromHex("#8dd6e9"),
                                    defaultBindingMode: BindingMode.OneWay);

        public Color PillColor
        {
            get { return (Color)GetValue(PillColorProperty); }
            set { SetValue(PillColorProperty, value); }
        }

        public static readonly BindableProperty PillTextProperty =
            BindableProperty.Create(propertyName: "PillText",
                                    returnType: typeof(string),
                                    declaringType: typeof(FilterPill),
                                    defaultValue: string.Empty,
                                    defaultBindingMode: BindingMode.OneWay);

        public string PillText
        {
            get { return (string)GetValue(PillTextProperty); }
            set { SetValue(PillTextProperty, value); }
        }

        /// <summary>
        /// Raised with no arguments, so subscribers cannot tell which pill was tapped.
        /// </summary>
        public event Action OnPillTapped;

        public FilterPill()
        {
            InitializeComponent();
            // The work is queued, so it runs after the constructor returns, once values set by the
            // host page can be in place.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var secLightBlue);
                // A pill set to black is repainted with the app-wide "SecondaryLightBlue"
                // resource.
                if (PillColor == Color.Black) PillColor = (Color)secLightBlue;

                PillLabel.Text = this.PillText;
                PillFrame.BackgroundColor = PillColor;
            });

        }

        void PillTapped(object sender, EventArgs e)
        {
            // The null-conditional call makes a tap with no subscribers a no-op.
            OnPillTapped?.Invoke();
        }

        public void SetPillText(string text)
        {
            // Null or empty input falls back to PillText, so SetPillText("") restores the bound
            // text.
            PillLabel.Text = string.IsNullOrEmpty(text) ? PillText : text;
        }
    }
}
