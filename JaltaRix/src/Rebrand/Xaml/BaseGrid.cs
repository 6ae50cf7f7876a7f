using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml
{
    /// <summary>
    /// The plain grid the Rebrand views build on.
    /// </summary>
    public class BaseGrid : Grid
    {
        public BaseGrid()
        {
        }
    }
}
