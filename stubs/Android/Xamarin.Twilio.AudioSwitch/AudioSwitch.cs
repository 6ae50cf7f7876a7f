// Stand-in for the AudioSwitch Android binding (Xamarin.Twilio.AudioSwitch): picks the audio device a call uses. No
// registry here serves it. The device stand-in has an earpiece and a speakerphone (no headset is plugged in); the
// switch lists them, selects the most preferred one on start and activates the one selected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.Runtime;
using Kotlin.Jvm.Functions;

namespace Xamarin.Twilio.AudioSwitch
{
    [Register("com/twilio/audioswitch/AudioDevice", DoNotGenerateAcw = true)]
    public abstract class AudioDevice : Java.Lang.Object
    {
        [Register("com/twilio/audioswitch/AudioDevice$BluetoothHeadset", DoNotGenerateAcw = true)]
        public sealed class BluetoothHeadset : AudioDevice { public BluetoothHeadset() { } }

        [Register("com/twilio/audioswitch/AudioDevice$WiredHeadset", DoNotGenerateAcw = true)]
        public sealed class WiredHeadset : AudioDevice { public WiredHeadset() { } }

        [Register("com/twilio/audioswitch/AudioDevice$Earpiece", DoNotGenerateAcw = true)]
        public sealed class Earpiece : AudioDevice { public Earpiece() { } }

        [Register("com/twilio/audioswitch/AudioDevice$Speakerphone", DoNotGenerateAcw = true)]
        public sealed class Speakerphone : AudioDevice { public Speakerphone() { } }
    }

    [Register("com/twilio/audioswitch/AudioSwitch", DoNotGenerateAcw = true)]
    public sealed class AudioSwitch : Java.Lang.Object
    {
        readonly IList<Java.Lang.Class> preferredDeviceList;
        IFunction2 listener;

        public AudioSwitch(Context context, bool loggingEnabled, AudioManager.IOnAudioFocusChangeListener audioFocusChangeListener, IList<Java.Lang.Class> preferredDeviceList)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            this.preferredDeviceList = preferredDeviceList ?? new List<Java.Lang.Class>();
        }

        public IList<AudioDevice> AvailableAudioDevices { get; } = new List<AudioDevice> { new AudioDevice.Earpiece(), new AudioDevice.Speakerphone() };

        public AudioDevice SelectedAudioDevice { get; private set; }

        public bool IsActive { get; private set; }

        /// <summary>Starts listening for devices and selects the first available one in the preferred order.</summary>
        public void Start(IFunction2 listener)
        {
            this.listener = listener ?? throw new ArgumentNullException(nameof(listener));
            SelectedAudioDevice = preferredDeviceList
                .Select(c => AvailableAudioDevices.FirstOrDefault(d => d.GetType() == c.Type))
                .FirstOrDefault(d => d != null) ?? AvailableAudioDevices.First();
        }

        public void SelectDevice(AudioDevice audioDevice)
        {
            if (audioDevice != null && !AvailableAudioDevices.Contains(audioDevice))
                return;
            SelectedAudioDevice = audioDevice;
        }

        public void Activate()
        {
            if (listener == null)
                throw new Java.Lang.IllegalStateException("AudioSwitch must be started before it is activated.");
            IsActive = SelectedAudioDevice != null;
        }
    }
}
