/*
 * Maps a Java callback that receives a camera2 capture request builder.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/CaptureRequestUpdater", "", "LorlaRio.ICaptureRequestUpdaterInvoker")]
	public interface ICaptureRequestUpdater : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// The CaptureRequest$Builder in the signature is the JNI form of the nested
		/// CaptureRequest.Builder class.
		/// </summary>
		[Register ("apply", "(Landroid/hardware/camera2/CaptureRequest$Builder;)V", "GetApply_Landroid_hardware_camera2_CaptureRequest_Builder_Handler:LorlaRio.ICaptureRequestUpdaterInvoker, LorlaRio.Android")]
		void Apply (global::Android.Hardware.Camera2.CaptureRequest.Builder captureRequestBuilder);

	}
}
