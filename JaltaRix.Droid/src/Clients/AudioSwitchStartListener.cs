/*
 * Two listener objects that can be handed to Java or Kotlin code: Invoke ignores both arguments
 * and returns null, and OnAudioFocusChange ignores every focus change.
 */
using Android.Media;
using Android.Runtime;
using Java.Lang;
using Kotlin.Jvm.Functions;

namespace JaltaRix.Droid.Clients
{
    public class AudioSwitchStartListener : Java.Lang.Object, IFunction2
    {
        public Java.Lang.Object Invoke(Java.Lang.Object p0, Java.Lang.Object p1)
        {

            return null;
        }
    }

    public class AudioFocusChangeListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
    {
        public void OnAudioFocusChange([GeneratedEnum] AudioFocus focusChange)
        {
        }
    }
}
