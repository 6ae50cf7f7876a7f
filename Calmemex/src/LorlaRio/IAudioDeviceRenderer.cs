/*
 * Maps a Java audio rendering interface onto a managed interface. An implementation reports its
 * renderer format through a property. It answers init, start and stop calls, each returning a
 * boolean to the Java caller. Start also receives an audio device context object from the Java
 * side.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/AudioDeviceRenderer", "", "LorlaRio.IAudioDeviceRendererInvoker")]
	public interface IAudioDeviceRenderer : global::Android.Runtime.IJavaObject {

		global::LorlaRio.AudioFormat RendererFormat {
			// Register sits on the getter, so the Java method getRendererFormat is exposed as this
			// read-only property.
			[Register ("getRendererFormat", "()Lcom/twilio/video/AudioFormat;", "GetGetRendererFormatHandler:LorlaRio.IAudioDeviceRendererInvoker, LorlaRio.Android")] get;
		}

		[Register ("onInitRenderer", "()Z", "GetOnInitRendererHandler:LorlaRio.IAudioDeviceRendererInvoker, LorlaRio.Android")]
		bool OnInitRenderer ();

		/// <summary>
		/// The "(L...AudioDeviceContext;)Z" signature means one object argument and a boolean
		/// result.
		/// </summary>
		[Register ("onStartRendering", "(Lcom/twilio/video/AudioDeviceContext;)Z", "GetOnStartRendering_Lcom_lorlario_AudioDeviceContext_Handler:LorlaRio.IAudioDeviceRendererInvoker, LorlaRio.Android")]
		bool OnStartRendering (global::LorlaRio.AudioDeviceContext audioDeviceContext);

		[Register ("onStopRendering", "()Z", "GetOnStopRenderingHandler:LorlaRio.IAudioDeviceRendererInvoker, LorlaRio.Android")]
		bool OnStopRendering ();
	}
}
