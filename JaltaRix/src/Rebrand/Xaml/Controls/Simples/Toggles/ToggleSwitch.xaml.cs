/*
 * Code-behind for a Switch whose constructor only loads its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles
{
    public partial class ToggleSwitch : Switch
    {
        public ToggleSwitch()
        {
            InitializeComponent();
        }
    }
}
