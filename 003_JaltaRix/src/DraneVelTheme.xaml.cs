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
}
