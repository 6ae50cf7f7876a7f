/*
 * A SearchBar subclass with an empty constructor that adds nothing to SearchBar.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Entries
{
    public class TPSearchbar : SearchBar
    {
        public TPSearchbar()
        {
        }
    }
}
