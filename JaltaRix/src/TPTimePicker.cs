/*
 * A TimePicker subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public class TPTimePicker : TimePicker
    {
        public TPTimePicker() : base()
        {
        }
    }
}
