using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The absolute layout that holds a page's body, so loading, error and content views can lie
    /// over each other.
    /// </summary>
    public class BodyAbsoluteLayout : AbsoluteLayout
    {
        public BodyAbsoluteLayout()
        {
        }
    }
}
