using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// The app's multi-line editor; kept as its own type so the platform renderer and styles can
    /// target it.
    /// </summary>
    public class TPEditor : Editor
    {
        public TPEditor()
        {
        }
    }
}
