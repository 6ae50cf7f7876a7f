using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The rounded bubble around the message of the user's own payment in a payments list.
    /// </summary>
    public class PaymentMessageFrame : Frame
    {
        public PaymentMessageFrame()
        {
            HasShadow = false;
            CornerRadius = 13;
            Padding = new Thickness(16, 8);
            HorizontalOptions = LayoutOptions.Start;
            this.SetDynamicResource(BackgroundColorProperty, "PrimaryPurple");
        }
    }
}
