using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The colour, font and style keys the pages take by StaticResource/DynamicResource and by
    /// Application.Current.Resources; App.xaml merges it.
    /// </summary>
    public partial class DraneVelTheme : ResourceDictionary
    {
        public DraneVelTheme()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// A theme colour that code reads as a Brush ((Brush) casts) and XAML sets on Color properties.
    /// </summary>
    public class ColorBrush : SolidColorBrush
    {
        public static implicit operator Color(ColorBrush brush) => brush.Color;
    }
}
