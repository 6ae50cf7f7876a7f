/*
 * A Picker subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public class TPPicker : Picker
    {
        public TPPicker() : base()
        {
        }
    }
}
