using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Both methods are empty and do nothing.
    /// </summary>
    public class MessagingCenterHelper
    {
        public static void Send(string message)
        {
        }

        public static void Subscribe()
        {
        }
    }
}
