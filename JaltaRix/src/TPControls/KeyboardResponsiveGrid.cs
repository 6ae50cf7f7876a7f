/*
 * A Grid subclass that adds no behaviour of its own; its constructor is empty.
 */
using Xamarin.Forms;

namespace JaltaRix.TPControls
{
    public class KeyboardResponsiveGrid : Grid
    {
        public KeyboardResponsiveGrid()
        {
        }
    }
}
