/*
 * Maps a Java callback that receives camera parameters from the older android.hardware.Camera API.
 */
using Android.Runtime;

namespace LorlaRio {

	[Register ("com/twilio/video/CameraParameterUpdater", "", "LorlaRio.ICameraParameterUpdaterInvoker")]
	public interface ICameraParameterUpdater : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// Receives a Camera.Parameters object, and returns nothing to the Java caller.
		/// </summary>
		[Register ("apply", "(Landroid/hardware/Camera$Parameters;)V", "GetApply_Landroid_hardware_Camera_Parameters_Handler:LorlaRio.ICameraParameterUpdaterInvoker, LorlaRio.Android")]
		void Apply (global::Android.Hardware.Camera.Parameters cameraParameters);

	}
}
