/*
 * An Editor subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public class TPJournalEditor : Editor
    {
        public TPJournalEditor() : base()
        {
        }
    }
}
