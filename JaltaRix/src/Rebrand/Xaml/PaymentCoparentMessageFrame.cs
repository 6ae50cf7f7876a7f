using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The rounded bubble around the message of a co-parent's payment in a payments list.
    /// </summary>
    public class PaymentCoparentMessageFrame : Frame
    {
        public PaymentCoparentMessageFrame()
        {
            HasShadow = false;
            CornerRadius = 13;
            Padding = new Thickness(16, 8);
            HorizontalOptions = LayoutOptions.Start;
            this.SetDynamicResource(BackgroundColorProperty, "NeutralsMessageBG");
        }
    }
}
