/*
 * A CheckBox subclass that adds nothing beyond a parameterless constructor.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles
{
    public class BetterCheckbox : CheckBox
    {
        public BetterCheckbox() : base() { }
    }
}
