using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The stack layout used for rows and lists of items inside a page.
    /// </summary>
    public class ListStackLayout : StackLayout
    {
        public ListStackLayout()
        {
        }
    }
}
