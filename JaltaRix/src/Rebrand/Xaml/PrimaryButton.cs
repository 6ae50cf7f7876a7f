using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The brand's main call-to-action button: a rounded purple pill with white text, faded while
    /// disabled. Shaped like SecondaryButton; a colour set in XAML replaces the purple.
    /// </summary>
    public class PrimaryButton : Button
    {
        public PrimaryButton()
        {
            FontSize = 16;
            FontAttributes = FontAttributes.None;
            TextTransform = TextTransform.None;
            HeightRequest = 40;
            MinimumHeightRequest = 40;
            CornerRadius = 20;
            BorderWidth = 0;
            Padding = new Thickness(30, 0, 30, 0);
            this.SetDynamicResource(BackgroundColorProperty, "PrimaryPurple");
            this.SetDynamicResource(TextColorProperty, "NeutralsWhite");
            Triggers.Add(new Trigger(typeof(PrimaryButton))
            {
                Property = IsEnabledProperty,
                Value = false,
                Setters = { new Setter { Property = OpacityProperty, Value = 0.5 } }
            });
        }

        /// <summary>
        /// Posted to the main thread so it can be called from background work; the change takes
        /// effect later, not on return.
        /// </summary>
        public void Disable()
        {
            Device.BeginInvokeOnMainThread(() => { IsEnabled = false; });
        }

        public void Enable()
        {
            Device.BeginInvokeOnMainThread(() => { IsEnabled = true; });
        }
    }
}
