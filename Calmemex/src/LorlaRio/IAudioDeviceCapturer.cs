/*
 * Maps a Java audio capture interface onto a managed interface. An implementation reports its
 * capture format through a property. It answers init, start and stop calls, each returning a
 * boolean to the Java caller. Start also receives an audio device context object from the Java
 * side.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/AudioDeviceCapturer", "", "LorlaRio.IAudioDeviceCapturerInvoker")]
	public interface IAudioDeviceCapturer : global::Android.Runtime.IJavaObject {

		[Register ("onInitCapturer", "()Z", "GetOnInitCapturerHandler:LorlaRio.IAudioDeviceCapturerInvoker, LorlaRio.Android")]
		bool OnInitCapturer ();

		/// <summary>
		/// The context is a bound Java object, passed as com/twilio/video/AudioDeviceContext in the
		/// JNI signature.
		/// </summary>
		[Register ("onStartCapturing", "(Lcom/twilio/video/AudioDeviceContext;)Z", "GetOnStartCapturing_Lcom_lorlario_AudioDeviceContext_Handler:LorlaRio.IAudioDeviceCapturerInvoker, LorlaRio.Android")]
		bool OnStartCapturing (global::LorlaRio.AudioDeviceContext audioDeviceContext);

		[Register ("onStopCapturing", "()Z", "GetOnStopCapturingHandler:LorlaRio.IAudioDeviceCapturerInvoker, LorlaRio.Android")]
		bool OnStopCapturing ();

		global::LorlaRio.AudioFormat CapturerFormat {
			// Register sits on the getter, so the Java method getCapturerFormat is exposed as this
			// read-only property.
			[Register ("getCapturerFormat", "()Lcom/twilio/video/AudioFormat;", "GetGetCapturerFormatHandler:LorlaRio.IAudioDeviceCapturerInvoker, LorlaRio.Android")] get;
		}

	}
}
