using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The app's date picker; kept as its own type so the platform renderer and styles can target it.
    /// </summary>
    public class TPDatePicker : DatePicker
    {
        public TPDatePicker()
        {
        }
    }

    /// <summary>
    /// The date picker of a date that may be left unset (a repeat's end date), kept as its own type
    /// so a platform renderer can give its dialog a close button.
    /// </summary>
    public class TPDatePickerWithClose : TPDatePicker
    {
        public TPDatePickerWithClose()
        {
        }
    }
}
