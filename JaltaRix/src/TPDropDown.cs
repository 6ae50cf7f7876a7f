using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The picker behind a drop-down field (GrayDropDown); the field shows the chosen item and
    /// focuses this picker when tapped.
    /// </summary>
    public class TPDropDown : Picker
    {
        public TPDropDown()
        {
        }
    }
}
