/*
 * Builds a rounded secondary button whose style switches between two app-resource styles whenever
 * IsEnabled changes, through its own PropertyChanged handler. Enable and Disable set IsEnabled on
 * the main thread.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons
{
    public class SecondaryButton : Button
    {
        private readonly Style EnabledStyle;

        private readonly Style DisabledStyle;

        public bool HasBorder { get; set; }

        public SecondaryButton()
        {
            Application.Current.Resources.TryGetValue("SecondaryButtonStyle", out object enabledStyle);
            Application.Current.Resources.TryGetValue("DisabledSecondaryButtonStyle", out object disabledStyle);
            this.EnabledStyle = (Style)enabledStyle;
            this.DisabledStyle = (Style)disabledStyle;

            Style = IsEnabled ? EnabledStyle : DisabledStyle;
            // HasBorder is still false while the constructor runs, so this yields 0, and the
            // handler recomputes it later.
            BorderWidth = HasBorder ? 1 : 0;
            FontSize = 16;
            FontAttributes = FontAttributes.None;
            TextTransform = TextTransform.None;
            HeightRequest = 40;
            MinimumHeightRequest = 40;
            CornerRadius = 20;
            Padding = new Thickness(30, 0, 30, 0);
            PropertyChanged += OnPropertyChanged;
        }
        public void Disable()
        {
            // The change is queued to the main thread, so IsEnabled and the style change after
            // this call returns.
            Device.BeginInvokeOnMainThread(() => { IsEnabled = false; });
        }

        public void Enable()
        {
            Device.BeginInvokeOnMainThread(() => { IsEnabled = true; });
        }

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // HasBorder raises no change notification, so a new value reaches BorderWidth only
            // when some bindable property next changes.
            BorderWidth = HasBorder ? 1 : 0;
            if (e.PropertyName == "IsEnabled")
            {
                Style = IsEnabled ? EnabledStyle : DisabledStyle;
            }
        }
    }
}
