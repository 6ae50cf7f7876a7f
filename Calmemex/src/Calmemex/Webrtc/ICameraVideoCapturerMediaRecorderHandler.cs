/*
 * Binds a Java callback that reports the result of media recorder handling as either an error
 * carrying a message or a success with no arguments.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Calmemex.Webrtc
{
    [Register("calmemex/webrtc/CameraVideoCapturer$MediaRecorderHandler", "", "Calmemex.Webrtc.ICameraVideoCapturerMediaRecorderHandlerInvoker")]
    [Obsolete("This class is obsoleted in this android platform")]
    public interface ICameraVideoCapturerMediaRecorderHandler : IJavaObject, IDisposable, IJavaPeerable
	{
		
		/// <summary>
		/// The signature (Ljava/lang/String;)V maps the Java string to the C# string parameter and
		/// returns nothing.
		/// </summary>
		[Register ("onMediaRecorderError", "(Ljava/lang/String;)V", "GetOnMediaRecorderError_Ljava_lang_String_Handler:Calmemex.Webrtc.ICameraVideoCapturerMediaRecorderHandlerInvoker, LorlaRio.Android")]
		void OnMediaRecorderError (string p0);
		
		[Register ("onMediaRecorderSuccess", "()V", "GetOnMediaRecorderSuccessHandler:Calmemex.Webrtc.ICameraVideoCapturerMediaRecorderHandlerInvoker, LorlaRio.Android")]
		void OnMediaRecorderSuccess ();
	}
}
