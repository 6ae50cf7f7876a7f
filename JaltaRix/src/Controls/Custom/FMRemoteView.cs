/*
 * Declares an empty Xamarin.Forms view type with no properties or behaviour of its own.
 */
using Xamarin.Forms;

namespace JaltaRix.Controls.Custom
{
    public class FMRemoteView : View
    {
        public FMRemoteView()
        {
        }
    }
}
