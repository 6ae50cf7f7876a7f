/*
 * An Entry subclass that adds EntryKeyboardNotifyBehavior and sets black text, a transparent
 * background and a gray placeholder.
 */
using Xamarin.Forms;


namespace JaltaRix
{
    public class TPNumberEntry : Entry
    {
        public TPNumberEntry() : base()
        {
            Behaviors.Add(new EntryKeyboardNotifyBehavior());

            TextColor = Color.Black;
            BackgroundColor = Color.Transparent;
            PlaceholderColor = Color.FromHex("#8E8E93");
        }
    }
}
