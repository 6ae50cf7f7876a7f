using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The plain stack layout the Rebrand views build on; kept as its own type so styles can target it.
    /// </summary>
    public class BaseStackLayout : StackLayout
    {
        public BaseStackLayout()
        {
        }
    }
}
