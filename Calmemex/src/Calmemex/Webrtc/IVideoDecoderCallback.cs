/*
 * Declares a Java callback interface for managed code, mapped through the Register attribute,
 * through which decoded video frames arrive from the Java side.
 */
using Android.Runtime;

namespace Calmemex.Webrtc {

	[Register ("calmemex/webrtc/VideoDecoder$Callback", "", "Calmemex.Webrtc.IVideoDecoderCallbackInvoker")]
	public interface IVideoDecoderCallback : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// The JNI signature uses boxed java.lang.Integer for p1 and p2 rather than int, so either
		/// may arrive as null.
		/// </summary>
		[Register ("onDecodedFrame", "(Ltvi/webrtc/VideoFrame;Ljava/lang/Integer;Ljava/lang/Integer;)V", "GetOnDecodedFrame_Ltvi_webrtc_VideoFrame_Ljava_lang_Integer_Ljava_lang_Integer_Handler:Calmemex.Webrtc.IVideoDecoderCallbackInvoker, LorlaRio.Android")]
		void OnDecodedFrame (global::Calmemex.Webrtc.VideoFrame p0, global::Java.Lang.Integer p1, global::Java.Lang.Integer p2);

	}
}
