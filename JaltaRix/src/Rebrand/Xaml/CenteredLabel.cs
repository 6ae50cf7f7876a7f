using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// A BCLabel whose text is centred, as the error and disconnected views show their messages.
    /// </summary>
    public class CenteredLabel : BCLabel
    {
        public CenteredLabel()
        {
            HorizontalOptions = LayoutOptions.Center;
            HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
