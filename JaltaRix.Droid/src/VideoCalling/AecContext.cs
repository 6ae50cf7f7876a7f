/*
 * Supplies LiveSwitch acoustic echo cancellation for Android: the processor cancels echo on 16 kHz
 * stereo audio, and mixed output plays through an AudioTrack sink.
 */
using FM.LiveSwitch;
using FM.LiveSwitch.Android;
using FM.LiveSwitch.AudioProcessing;

namespace JaltaRix.Droid.VideoCalling
{
	public class AecContext : FM.LiveSwitch.AecContext
	{
		protected override AecPipe CreateProcessor ()
		{
			var audioConfig = new AudioConfig (16000, 2);
			// The echo delay is the sum of the playback sink's and the recording source's buffer
			// delays for the same config.
			return new AecProcessor(audioConfig, AudioTrackSink.getBufferDelay (audioConfig) + AudioRecordSource.getBufferDelay (audioConfig));
		}

		protected override AudioSink CreateOutputMixerSink (AudioConfig audioConfig) {
			return new AudioTrackSink (audioConfig);
		}
	}
}
