/*
 * Registers an Android IAudio implementation with Xamarin.Forms. The message-sent sound is
 * requested by passing the fixed ID 1004 to PlaySystemSound.
 */
using Android.Content;
using Android.Media;
using JaltaRix.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.AudioAndroid))]
namespace JaltaRix.Droid
{
    public class AudioAndroid : IAudio
    {
        public AudioAndroid(){}
    
        public void PlayMessageSentSound()
        {
            PlaySystemSound(1004);
        }
        
        private void PlaySystemSound(uint soundID) {
        }
    }
}
