/*
 * Declares two Entry subclasses that add no members, so each behaves exactly like a plain Entry.
 */
using Xamarin.Forms;
namespace JaltaRix
{
    public class AndroidBorderlessEntry : Entry
    {
        public AndroidBorderlessEntry()
        {
        }
    }

    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {

        }
    }
}
