/*
 * Maps a Java audio sink interface, through which audio samples are pushed to managed code.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/AudioSink", "", "LorlaRio.IAudioSinkInvoker")]
	public interface IAudioSink : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// The signature "(Ljava/nio/ByteBuffer;III)V" takes a buffer followed by three ints and
		/// returns void.
		/// </summary>
		[Register ("renderSample", "(Ljava/nio/ByteBuffer;III)V", "GetRenderSample_Ljava_nio_ByteBuffer_IIIHandler:LorlaRio.IAudioSinkInvoker, LorlaRio.Android")]
		void RenderSample (global::Java.Nio.ByteBuffer audioSample, int encoding, int sampleRate, int channels);

	}
}
