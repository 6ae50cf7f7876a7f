using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The stack layout that holds a page's content.
    /// </summary>
    public class PageStackLayout : StackLayout
    {
        public PageStackLayout()
        {
        }
    }
}
