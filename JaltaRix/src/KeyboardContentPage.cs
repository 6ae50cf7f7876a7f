using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A content page for screens with text input, kept as its own type so a platform renderer can
    /// resize it and the soft keyboard does not cover the field being edited.
    /// </summary>
    public class KeyboardContentPage : ContentPage
    {
        public KeyboardContentPage()
        {
        }
    }
}
