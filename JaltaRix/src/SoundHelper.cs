/*
 * Plays the message-sent sound through the platform IAudio service, resolved on each call.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    public class SoundHelper
    {
        public SoundHelper()
        {
        }

        public static void PlayMessageSentSound()
        {
            DependencyService.Get<IAudio>().PlayMessageSentSound();
        }
    }
}
