using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The scroll view that holds a page's scrolling body.
    /// </summary>
    public class BaseScrollView : ScrollView
    {
        public BaseScrollView()
        {
        }
    }
}
