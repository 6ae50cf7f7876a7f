using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// A plain image, kept as its own type so styles can target it.
    /// </summary>
    public class ImageView : Image
    {
        public ImageView()
        {
        }
    }
}
