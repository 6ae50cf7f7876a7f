using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// A BCLabel in bold, used for titles and field captions.
    /// </summary>
    public class BCLabelBold : BCLabel
    {
        public BCLabelBold()
        {
            FontAttributes = FontAttributes.Bold;
        }
    }
}
