/*
 * Flyout page whose content comes from its XAML via InitializeComponent.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Views.Navigation
{
    public partial class BaseNavigationPage : FlyoutPage
    {
        public BaseNavigationPage()
        {
            InitializeComponent();
        }
    }
}
