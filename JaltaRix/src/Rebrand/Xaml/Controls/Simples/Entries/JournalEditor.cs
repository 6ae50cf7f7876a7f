/*
 * Editor subclass that sets a 10-unit margin on every side and a white background.
 */
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Entries
{
    public class JournalEditor : Editor
    {
        public JournalEditor()
        {
            this.Margin = 10;
            this.BackgroundColor = Color.White;
        }
    }
}
