using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The stack layout that holds the body of a view below its header.
    /// </summary>
    public class BodyStackLayout : StackLayout
    {
        public BodyStackLayout()
        {
        }
    }
}
